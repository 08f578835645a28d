/*
 * RuleAttribute subclass whose default constructor targets Chapter with includeChildClasses true;
 * the other takes any type, defaulting to false.
 */
using System;
using PRIBEVAN;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
    public class ChapterAttribute : RuleAttribute
    {
        public ChapterAttribute() : base(typeof(Chapter), true)
        {
        }

        public ChapterAttribute( Type type, bool includeChildClasses=false ) : base(type, includeChildClasses)
        {
        }
    }
}
