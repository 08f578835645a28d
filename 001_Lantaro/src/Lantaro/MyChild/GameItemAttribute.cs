/*
 * RuleAttribute subclass whose default constructor targets GameItem with includeChildClasses true;
 * the other takes any type, defaulting to false.
 */
using System;
using PRIBEVAN;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
    public class GameItemAttribute : RuleAttribute
    {
        public GameItemAttribute() : base(typeof(GameItem), true)
        {
        }

        public GameItemAttribute( Type type, bool includeChildClasses=false ) : base(type, includeChildClasses)
        {
        }
    }
}
