/*
 * RuleAttribute subclass whose default constructor targets ChildState with includeChildClasses
 * true; the other takes any type, defaulting to false.
 */
using System;
using UnityEngine;
using PRIBEVAN;

namespace Lantaro.MyChild
{
    public class ChildStateAttribute : RuleAttribute
    {
        public ChildStateAttribute() : base(typeof(ChildState), true)
        {
        }

        public ChildStateAttribute( Type type, bool includeChildClasses=false ) : base(type, includeChildClasses)
        {
        }
    }
}
