/*
 * RuleAttribute subclass whose default constructor targets GameInventory with includeChildClasses
 * true; the other takes any type, defaulting to false.
 */
using System;
using PRIBEVAN;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
    public class InventoryAttribute : RuleAttribute
    {
        public InventoryAttribute() : base(typeof(GameInventory), true)
        {
        }

        public InventoryAttribute( Type type, bool includeChildClasses=false ) : base(type, includeChildClasses)
        {
        }
    }
}
