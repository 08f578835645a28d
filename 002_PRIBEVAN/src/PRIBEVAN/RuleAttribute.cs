/*
 * Abstract attribute for fields, one per field, that holds a Type and a child-class flag set by
 * its constructor, plus public AllowNull, Default and Matching options for subclasses.
 */
using System;
using PRIBEVAN.Storage;
using Object = UnityEngine.Object;


namespace PRIBEVAN {
   [AttributeUsage( AttributeTargets.Field, AllowMultiple = false )]
   public abstract class RuleAttribute : BaseAttribute {
      public bool AllowNull;
      public string Default;
      public string Matching;
      public Type Type;
      public bool IncludeChildClasses;

      public RuleAttribute() {
      }
      public RuleAttribute(Type type, bool includeChildClasses = false) {
         Type = type;
         IncludeChildClasses = includeChildClasses;
      }

   }
}
