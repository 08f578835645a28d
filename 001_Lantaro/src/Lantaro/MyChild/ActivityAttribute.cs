/*
 * RuleAttribute subclass whose default constructor targets Activity with includeChildClasses true;
 * the other takes any type, defaulting to false.
 */
using System;
using PRIBEVAN;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
    public class ActivityAttribute : RuleAttribute
    {
        public ActivityAttribute() : base(typeof(Activity), true)
        {
        }

        public ActivityAttribute( Type type, bool includeChildClasses=false ) : base(type, includeChildClasses)
        {
        }
    }    
}
