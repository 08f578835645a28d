/*
 * Each lookup first asks IsFrameworkRule which collection owns TData, then passes its arguments
 * unchanged to that collection's method of the same name. Until the framework rules report
 * themselves loaded, every call goes to GameRules<MyChildRules>.
 */
using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild;
using PRIBEVAN.Storage;

namespace PRIBEVAN
{
    /// <summary>
    /// Rule lookups without naming the owning collection: a rule type that the framework rules
    /// have loaded is looked up in GameRules&lt;FrameworkRules&gt;, any other in
    /// GameRules&lt;MyChildRules&gt;.
    /// </summary>
    public static class GameRules
    {
        private static bool IsFrameworkRule<TData>() where TData : class, IStorage
        {
            var framework = GameRules<FrameworkRules>.Instance;
            // The test is an exact match on the Type, so a rule type derived from one the
            // framework loaded is still sent to MyChildRules.
            return framework.HasLoadedRules && framework.GetLoadedTypes().Contains(typeof(TData));
        }

        public static TData Get<TData>(string entryName, bool defaults = false) where TData : class, IStorage
        {
            return IsFrameworkRule<TData>()
                ? GameRules<FrameworkRules>.Get<TData>(entryName, defaults)
                : GameRules<MyChildRules>.Get<TData>(entryName, defaults);
        }

        public static TDataSubType GetAs<TData, TDataSubType>(string entryName, bool includeSubtypes) where TData : class, IStorage where TDataSubType : class, TData
        {
            // The owner is chosen by TData, the base type; TDataSubType only narrows the result
            // within that collection.
            return IsFrameworkRule<TData>()
                ? GameRules<FrameworkRules>.GetAs<TData, TDataSubType>(entryName, includeSubtypes)
                : GameRules<MyChildRules>.GetAs<TData, TDataSubType>(entryName, includeSubtypes);
        }

        public static List<TDataSubType> GetAs<TData, TDataSubType>(bool includeSubtypes) where TData : class, IStorage where TDataSubType : class, TData
        {
            return IsFrameworkRule<TData>()
                ? GameRules<FrameworkRules>.GetAs<TData, TDataSubType>(includeSubtypes)
                : GameRules<MyChildRules>.GetAs<TData, TDataSubType>(includeSubtypes);
        }

        public static bool Contains<TData>(string ruleName) where TData : class, IStorage
        {
            // Only the collection that owns TData is asked, so a name held only in the other
            // collection gives false.
            return IsFrameworkRule<TData>()
                ? GameRules<FrameworkRules>.Contains<TData>(ruleName)
                : GameRules<MyChildRules>.Contains<TData>(ruleName);
        }
    }
}
