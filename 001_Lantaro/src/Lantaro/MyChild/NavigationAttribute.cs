/*
 * RuleAttribute subclass whose default constructor targets INavigation with includeChildClasses
 * true; the other takes any type, defaulting to false.
 */
using System;
using PRIBEVAN;

namespace Lantaro.MyChild
{
    public class NavigationAttribute : RuleAttribute
    {
        public NavigationAttribute() : base(typeof(INavigation), true)
        {
        }
        public NavigationAttribute(Type type, bool includeChildClasses = false) : base(type, includeChildClasses)
        {
        }
    }
}
