using System;
using PRIBEVAN.Storage;


namespace PRIBEVAN.Notifications
{
    /// <summary>
    /// Special attribute used to create a list of Notification rules in a property drawer
    /// </summary>
    public class NotificationAttribute : RuleAttribute
    {
        /// <summary>
        /// This form leaves the rule type to RuleAttribute's parameterless constructor, while the
        /// other form names it.
        /// </summary>
        public NotificationAttribute()
        {
        }

        public NotificationAttribute(Type type, bool includeChildClasses = false) : base(type, includeChildClasses) { }
    }
}
