using System;
using PRIBEVAN.Storage;


namespace PRIBEVAN
{
    /// <summary>
    /// Special attribute used to create a list of rule objects
    /// </summary>
    public class GoalAttribute : RuleAttribute
    {
        /// <summary>
        /// This form leaves the rule type to RuleAttribute's parameterless constructor.
        /// </summary>
        public GoalAttribute()
        {
        }

        public GoalAttribute(Type type, bool includeChildClasses = false) : base(type, includeChildClasses) { }
    }
}
