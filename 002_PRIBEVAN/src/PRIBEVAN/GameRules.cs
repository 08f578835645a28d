/*
 * Serves as a lazily created per-owner singleton that loads, queries and saves typed rule
 * collections keyed by entry name. The static lookups all go through Instance.LoadDictionary, so
 * the first query creates the owner, runs Initialise and loads the requested collection. LoadFrom
 * and SaveTo swap in the dataset's definition for one data type and restore the former definition
 * afterwards, so later loads keep the owner's own settings. The localisation helpers build keys by
 * prefixing the rule filename, and LocaliseRule clears the owner's loaded state before reloading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DialogueModel.TextFiles;
using PRIBEVAN.Storage;
using Partner;
using UnityEngine;
using Object = UnityEngine.Object;


namespace PRIBEVAN {
   public abstract class GameRules<TOwner> : AbstractRules, IInitialise where TOwner : GameRules<TOwner>, IRuleManager, new() {

      protected GameRules() {
      }

      /// <summary>
      /// Holds the single owner for each TOwner type; it is created on first access to Instance and
      /// reused afterwards.
      /// </summary>
      private static TOwner _instance;

      public static TOwner Instance { 
         get {
            if( _instance != null )
               return _instance;
            // The instance is stored before Initialise runs, so any Instance access made during
            // initialisation returns this same object instead of building a second one.
            _instance = new TOwner();
            _instance.Initialise();
            return _instance;
         }
      }

      public bool LoadFrom<TData>(RuleDatasetDefinition ruleDataset) where TData : class, IStorage {
         bool worked = false;
         var type = typeof(TData);
         if ( ruleDataset.HasDefinitions && ruleDataset.Definitions.ContainsKey(type) ) {
            var def = ruleDataset.Definitions[type];

            // Remembers the active definition so it can be put back once this load has used the
            // dataset's subdirectory and settings.
            var formerDefinition = GetDefinition();
            SetDefinition( def );
            // Reports success only when LoadDictionary returns a collection, not null.
            worked = LoadDictionary<TData>(def.Subdirectory) != null;
            SetDefinition(formerDefinition);
         } else {
            // On this path the load still runs under the owner's current Subdirectory, but the
            // method returns false.
            Log.Error("There is not definition for: " + typeof(TData) + " loading anyway without location");
            LoadDictionary<TData>(Subdirectory);
         }
         return worked;
      }

      public bool SaveTo<TData>(RuleDatasetDefinition ruleDataset) where TData : class, IStorage {
         var saved = false;
         var type = typeof(TData);

         if ( !ruleDataset.HasDefinitions ) {
            Log.Error("Rules", "Ruledataset did not have ANY defintiions. Cant save: " + ruleDataset.StorageID );
            return false;
         }

         if ( ruleDataset.Definitions.ContainsKey(type) ) {
            var def = ruleDataset.Definitions[type];
            // These guards apply only in play mode; outside play mode a save to a resource
            // location goes ahead.
            if ( Application.isPlaying ) {
               // A DontSave type counts as saved, with nothing written.
               if ( def.DataModelMode == Model.DataModelMode.DontSave )
                  return true;
               if ( def.Location == StorageLocationType.Resource ) {
                  Log.Error("Rules", "Trying to save '" + type.Name + "' to resources. Cannot not save rules to the resources file at runtime." );
                  return false;
               }
            }

            // Swaps the definition in so SaveRules writes with the dataset's settings, then
            // restores it, mirroring LoadFrom.
            var formerDefinition = GetDefinition();
            SetDefinition( def );
            saved = SaveRules<TData>();
            SetDefinition( formerDefinition );

         } else {
               // The hint names the defined key nearest to the type name by Levenshtein distance.
               Log.Error("Rule " + type.Name 
               + " did not have a rule definition, closest was: " 
               + RuleUtil.FindClosestMatch( type.Name, ruleDataset.Definitions.Keys.ToList().ToStringArray() )
               );
         }
         return saved;
      }

      protected override void Initialise() {
         // The flag is set before the OnInitialise hook, so code in the hook that checks
         // IsInitialised already sees true.
         Initialised = true;
         OnInitialise();
      }

      public static bool IsInitialised() {
         return Instance.Initialised;
      }

      public static IEnumerable LoadCached<TData>() where TData : class, IStorage {
         return Instance.LoadRulesFromCache(typeof(TData));
      }

      public static IEnumerable LoadCached(Type type) {
         return Instance.LoadRulesFromCache(type);
      }

      protected override void OnClear() {
         // Dropping the loaders and the loaded-type list means the next lookup has to rebuild
         // them.
         _loaders = null;
         Instance.LoadedTypes.Clear();
      }

      protected static void AddRuleLocalisation<TRule>(
         Dictionary<Type, List<LocalisedTextModel>> translatedDataset) where TRule : class, IStorage, ILocaliseable {
         List<LocalisedTextModel> currentRuleLocalisations;
         LocaliseRule<TRule>(out currentRuleLocalisations);
         // Dictionary.Add throws when the key is already present, so each rule type can appear
         // only once in a dataset.
         translatedDataset.Add(typeof(TRule), currentRuleLocalisations);
      }

      /// <summary>
      /// For example, a local key "Sword" for a type whose rule filename is "WeaponRules" gives
      /// "WeaponRules_Sword".
      /// </summary>
      public static string GetLocalisationRuleKey<TRule>(string localLocRuleKey) where TRule : class, IStorage, ILocaliseable
      {
         string type = Instance.GetRuleFilename<TRule>();
         return type + "_" + localLocRuleKey;
      }

      public static string GetLocalisedGameText<TRule>(string gameText, string rulename, string localisationname) where TRule : class, IStorage, ILocaliseable {
         // A type missing from LoadedTypes only logs an error; the lookup still goes ahead.
         Log.ErrorIf("Rules", Instance.LoadedTypes == null || !Instance.LoadedTypes.Contains(typeof(TRule)), "Rule '" + typeof(TRule).Name + "' wasn't a LoadedType in MyChildRules");
         string key = GetLocalisationRuleKey<TRule>(rulename, localisationname);
         return DialogueService.Instance.GetGameData(gameText, key);
      }

      /// <summary>
      /// Rule name and localisation name are joined with no separator: "Sword" and "Title" give
      /// "WeaponRules_SwordTitle".
      /// </summary>
      public static string GetLocalisationRuleKey<TRule>(string rulename, string localisationname) where TRule : class, IStorage, ILocaliseable {
         string rule = Instance.GetRuleFilename<TRule>();
         return rule + "_" + rulename + localisationname;
      }

      public static string GetLocalisationRuleKey(LocaliseableText localisation) {
         return localisation.Key;
      }

      public static void LocaliseRule<TRule>(out List<LocalisedTextModel> ruleLocalisations) where TRule : class, IStorage, ILocaliseable {
         // Clears the owner first, so the collection below is loaded again rather than taken from
         // earlier state.
         Instance.Clear();
         ruleLocalisations = new List<LocalisedTextModel>();
         RuleDatasetDefinition dataModelForType;
         // If TOwner has no dataset definition, nothing is loaded and the caller gets an empty
         // list.
         bool isDataModelDefined = Instance.TryLoadRuleCollectionDatasetDefinition<TOwner>(out dataModelForType, true);
         if( isDataModelDefined ) {
            StorageDictionary<TRule> collection = Instance.LoadDictionary<TRule>(dataModelForType.Subdirectory);
            var collectionKeys = collection.Keys.ToArray();

            foreach (string name in collectionKeys) {

               var child = collection[name] as ILocaliseable;

               var localisationModel = new LocalisedTextModel();

               localisationModel.Localisations = child.GetTextsForLocalising();

               foreach (LocaliseableText localisedText in localisationModel.Localisations) {
                  localisedText.Type = Instance.GetRuleFilename<TRule>();
                  // Prefixes each key with the rule filename in the same "Filename_Key" form that
                  // GetLocalisationRuleKey builds, so later lookups match.
                  localisedText.Key = localisedText.Type + "_" + localisedText.Key;
               }
               // The output filename is the type's short name with any dots removed.
               localisationModel.Filename = typeof(TRule).Name.Replace(".", string.Empty);
               ruleLocalisations.Add(localisationModel);
            }
         }
      }

      public static List<TData> Get<TData>() where TData : class, IStorage {
         var collection = Instance.LoadDictionary<TData>(null);
         return collection.Values.ToList();
      }

      /// <summary>
      /// With includeSubtypes false, only entries whose runtime type is exactly TDataSubType are
      /// kept; entries of other types are skipped without any log.
      /// </summary>
      public static List<TDataSubType> GetAs<TData, TDataSubType>(bool includeSubtypes = true) where TData : class, IStorage where TDataSubType : class, TData {
         var collection = Instance.LoadDictionary<TData>(null);
         var results = new List<TDataSubType>();
         foreach ( var itemKvp in collection ) {
            if ( itemKvp.Value is TDataSubType ) {
               if ( !includeSubtypes )
                  if ( itemKvp.Value.GetType() != typeof(TDataSubType) )
                     continue;
               results.Add( itemKvp.Value as TDataSubType);
            }
         }
         return results;
      }

      /// <summary>
      /// A missing name gives the collection's default rule when defaults is true, and null
      /// otherwise.
      /// </summary>
      public static TData Get<TData>( string entryName, bool defaults = false ) where TData : class, IStorage {
         var collection = Instance.LoadDictionary<TData>(null);
         TData ruleData;
         if ( collection.TryGetValue(entryName, out ruleData) ) {
            return ruleData;
         }
         if ( defaults )
            return GetDefaultRule<TData>();
         
         return null;
      }

      /// <summary>
      /// Because of the Conditional attribute, calls to this method and the evaluation of their
      /// arguments are removed from builds that do not define UNITY_EDITOR.
      /// </summary>
      [Conditional("UNITY_EDITOR")]
      public static void LogMissingRuleError<TData>(string ruleName, bool errorOnce = false) where TData : class, IStorage {
         var filename = RuleUtil.GetRuleFilename<TData>();
         var closestMatch = RuleUtil.FindClosestMatch(ruleName, Instance.GetKeys<TData>() );
         var theRuleKeyList = Instance.GetKeys<TData>().Length == 0 ? ". <b>No keys!</b>" : ". Valid rule keys follow:\n" + string.Join("\n", Instance.GetSortedKeys<TData>().LimitSize(50));
         var match = !string.IsNullOrEmpty(closestMatch) ? ". Closest Match was <b>" + closestMatch + "</b>" : string.Empty;

         // With errorOnce set, the log call also gets a key built from the type name and the rule
         // name, "Type.MissingRule:name".
         if(  !errorOnce )
            Log.Error("Rules", "Rule <b>" + ruleName + "</b> does not exist in file: <i>" + filename + "</i>" + match);
         else 
            Log.ErrorOnce("Rules", typeof(TData).Name + ".MissingRule:" + ruleName, "Rule <b>" + ruleName + "</b> does not exist in file: <i>" + filename + "</i>" + match);
            
      }

      /// <summary>
      /// Results follow the order of entryNames; names that are not found are logged and left out,
      /// so the list can be shorter than the input.
      /// </summary>
      public static List<TData> GetMany<TData>(string[] entryNames) where TData : class, IStorage {
         var collection = Instance.LoadDictionary<TData>(null);
         var results = new List<TData>();
         foreach ( string entryName in entryNames ) {
            TData ruleData;
            if ( collection.TryGetValue(entryName, out ruleData)) {
               results.Add(ruleData);
            } else {
               var filename = RuleUtil.GetRuleFilename<TData>();
               Log.Error("Rules", "Rule '" + entryName + "' does not exist in file: " + filename );
            }
         }
         return results;
      }

      public static TDataSubType GetAs<TData, TDataSubType>(string entryName, bool includeSubtypes = true) where TData : class, IStorage where TDataSubType : class, TData {
         var collection = Instance.LoadDictionary<TData>(null);
         // Contains also rejects a null or empty name and logs it, so such a name returns null
         // here.
         if (!Contains<TData>(entryName))
            return null;
         var datum = collection[entryName];

         // A subtype match is accepted only when includeSubtypes is set; otherwise the exact-type
         // check below decides.
         if ( includeSubtypes && datum is TDataSubType )
            return datum as TDataSubType;
         if ( datum.GetType() == typeof(TDataSubType) )
            return datum as TDataSubType;
         Log.Error("Rules", "Rule '" + entryName + "' could not be cast to target: '" + typeof(TDataSubType) );
         return null;
      }

      /// <summary>
      /// Names that are not found are skipped with no log, unlike GetMany; found entries of the
      /// wrong type are logged and left out.
      /// </summary>
      public static List<TDataSubType> GetManyAs<TData, TDataSubType>(string[] entryNames, bool includeSubtypes) where TData : class, IStorage where TDataSubType : class, TData {
         var collection = Instance.LoadDictionary<TData>(null);
         var results = new List<TDataSubType>();

         foreach ( string entryName in entryNames ) {
            TData ruleData;
            if ( collection.TryGetValue(entryName, out ruleData)) {
               if ( includeSubtypes && ruleData is TDataSubType ) {
                  results.Add( ruleData as TDataSubType );
               }
               else if ( ruleData.GetType() == typeof(TDataSubType) ) {
                  results.Add( ruleData as TDataSubType );
               } else {
                  Log.Error("Rules", "Rule '" + entryName + "' could not be cast to target: '" + typeof(TDataSubType) );
               }
            }
         }

         return results;
      }

      public static bool Contains<TData>( string ruleName ) where TData : class, IStorage {
         if( string.IsNullOrEmpty(ruleName) ) {
            Log.Error("Rule", "Rule was invalid, rule name was null");
            return false;
         }
         var collection = Instance.LoadDictionary<TData>(null);
         if( !collection.ContainsKey(ruleName) ) {
            return false;
         }
         return true;
      }

      public static bool Contains<TData>( TData rule ) where TData : class, IStorage {
         if( rule == null ) {
            Log.Error("Rule", "Rule instance was invalid, rule value was null");
            return false;
         }
         var collection = Instance.LoadDictionary<TData>(null);
         if( !collection.ContainsValue( rule ) ) {
            return false;
         }
         return true;
      }

      public static TData GetDefaultRule<TData>() where TData : class, IStorage {
         var collection = Instance.LoadDictionary<TData>(null);
         return collection.DefaultRule();
      }

      public static string GetDefaultKey<TData>() where TData : class, IStorage {
         var collection = Instance.LoadDictionary<TData>(null);
         // The default key is the Name of the entry the collection reports as its default rule.
         return collection.DefaultRule().Name;
      }
   }
}
