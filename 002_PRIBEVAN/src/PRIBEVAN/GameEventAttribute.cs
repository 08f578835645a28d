using System;
using PRIBEVAN.Storage;


namespace PRIBEVAN
{
    // Special attribute used to create a list of GameEvents in a property drawer
    public class GameEventAttribute : RuleAttribute
    {
        /// <summary>
        /// This form leaves the rule type to RuleAttribute's parameterless constructor.
        /// </summary>
        public GameEventAttribute()
        {
        }

        public GameEventAttribute(Type type, bool includeChildClasses = false) : base(type, includeChildClasses) { }
    }
}
