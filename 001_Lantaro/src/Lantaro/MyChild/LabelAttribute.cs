/*
 * Like ActivityAttribute, the default constructor targets Activity with includeChildClasses true;
 * the other takes any type, defaulting to false.
 */
using System;
using PRIBEVAN;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
    public class LabelAttribute : RuleAttribute
    {
        public LabelAttribute() : base(typeof( Activity ), true )
        {
        }

        public LabelAttribute(Type type, bool includeChildClasses = false) : base(type, includeChildClasses)
        {
        }
    }
}
