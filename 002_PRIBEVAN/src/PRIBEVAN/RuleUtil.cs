/*
 * Static helpers for rule storage. FindClosestMatch uses Levenshtein distance to suggest the
 * nearest valid name in error messages. Other helpers map a storage format to a file extension,
 * derive a collection filename from a type name, and pick an override value over a template value.
 * LogMissingRule has an empty body, and because it is conditional on UNITY_EDITOR, calls to it
 * disappear outside editor builds.
 */
using System;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Object = UnityEngine.Object;
using System.Diagnostics;

namespace PRIBEVAN {
   public class RuleUtil {
      public const string DummyPrefix = "Dummy";

      public RuleUtil() {
      }

      [Conditional("UNITY_EDITOR")]
      public static void LogMissingRule<TRuleContainer, TRule>(string ruleName) 
         where TRuleContainer : GameRules<TRuleContainer>, IRuleManager, new() 
         where TRule : class, IStorage  {
      }

      /// <summary>
      /// Returns the candidate with the smallest edit distance to source, and the earlier one on
      /// ties; an empty array gives an empty string. For example, "Swrod" against ["Sword",
      /// "Spear"] scores 2 and 4, so it returns "Sword".
      /// </summary>
      public static string FindClosestMatch( string source, string[] strings ) {
         if ( strings.Length == 0 )
            return string.Empty;
         var targetIndex = -1;
         // This starting value is larger than the distance between ordinary strings, so the first
         // candidate always sets targetIndex.
         var closest = 999999;
         for ( var i = 0; i < strings.Length; i++ ) {
            var string1 = strings[i];
            var distance = LevenshteinDistance( string1, source );
            if ( distance < closest ) {
               closest = distance;
               targetIndex = i;
            }
         }
         return strings[targetIndex];
      }

      /// <summary>
      /// Dynamic programming over prefixes: cell [i1, i2] holds the edits needed to turn the first
      /// i1 characters of string1 into the first i2 characters of string2. For example, "kitten"
      /// and "sitting" give 3.
      /// </summary>
      public static int LevenshteinDistance( string string1, string string2 ) {
         var length1 = string1.Length;
         var length2 = string2.Length;
         var matrix = new int[length1 + 1, length2 + 1];

         // An empty string is as far from the other string as that string's length.
         if ( length1 == 0 )
            return length2;

         if ( length2 == 0 )
            return length1;

         // The first column and first row are distances from an empty prefix, which equal the
         // number of characters deleted or inserted.
         for ( var i1 = 0; i1 <= length1; matrix[i1, 0] = i1++ ) { }
         for ( var i2 = 0; i2 <= length2; matrix[0, i2] = i2++ ) { }

         for ( var i1 = 1; i1 <= length1; i1++ ) {
            for ( var i2 = 1; i2 <= length2; i2++ ) {
               var cost = string2[i2 - 1] == string1[i1 - 1] ? 0 : 1;
               // Each cell takes the cheapest of a deletion, an insertion, or a match or
               // substitution from the diagonal.
               matrix[i1, i2] = Math.Min(
               Math.Min( matrix[i1 - 1, i2] + 1, matrix[i1, i2 - 1] + 1 ),
               matrix[i1 - 1, i2 - 1] + cost );
            }
         }

         return matrix[length1, length2];
      }

      /// <summary>
      /// The template value is used only when param equals the type's default. For an int, 0 falls
      /// back to templateParam while 5 is returned as is, so a default value can never act as an
      /// override.
      /// </summary>
      public static T GetOverridenTemplateParameter<T>(T templateParam, T param) where T : struct, IEquatable<T> {
         if ( !param.Equals(default(T)) )
            return param;
         else
            return templateParam;
      }

      public static string GetStorageFormatExtension( StorageFormat format ) {
         switch ( format ) {
         case StorageFormat.Json:
            return ".json";
         case StorageFormat.Bson:
            return ".bson";
         case StorageFormat.Xml:
            return ".xml";
         case StorageFormat.Binary:
            return ".bytes";
         }
         // Any other format is logged and falls back to ".txt".
         Log.Error("Rule", "Unrecognised storage format: " + format);
         return ".txt";
      }

      public static string GetRuleFilename<TData>() where TData : class, IStorage {
         return GetRuleFilename(typeof(TData));
      }

      public static string GetRuleFilename(Type type) {
         var ruleClassname = TypeUtil.GetUnqualifiedTypeName( type );

         // Drops a leading "I" from an interface name, or a trailing "Base" from other types:
         // "IWeapon" becomes "Weapon" and "SpellBase" becomes "Spell".
         if ( type.IsInterface && ruleClassname[0] == 'I' )
            ruleClassname = ruleClassname.Remove( 0, 1 );
         else if ( ruleClassname.EndsWith( "Base" ) )
            ruleClassname = ruleClassname.Remove( ruleClassname.Length - 4, 4 );

         // Names ending in "Rule" are pluralised and all others get "Rules" appended: "DamageRule"
         // and "Damage" both give "DamageRules".
         if ( ruleClassname.EndsWith( "Rule" ) )
            return ruleClassname.Replace( "Rule", "Rules" );
         return ruleClassname + "Rules";
      }
   }
}
