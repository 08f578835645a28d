/*
 * RuleAttribute subclass whose default constructor targets the IDayConfig interface with
 * includeChildClasses true; the other takes any type, defaulting to false.
 */
using System;
using PRIBEVAN;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
    public class DayConfigAttribute : RuleAttribute
    {
        public DayConfigAttribute() : base(typeof(IDayConfig), true)
        {
        }

        public DayConfigAttribute( Type type, bool includeChildClasses=false ) : base(type, includeChildClasses)
        {
        }
    }
}
