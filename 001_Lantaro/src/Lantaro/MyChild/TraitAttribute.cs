/*
 * Marks rules of Trait and its subclasses, or of a given type without subclasses unless asked.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    public class TraitAttribute : PRIBEVAN.RuleAttribute
    {
        public TraitAttribute(): base(typeof(Model.Trait), true){}

        public TraitAttribute(System.Type type, bool includeChildClasses = false) : base(type, includeChildClasses){}
    }
}
