/*
 * Extension lookups over sequences of INamed items that match each item's N against a name, using
 * a caller-chosen string comparison that defaults to ordinal. Lookups scan in order and stop at
 * the first match.
 */
using System.Collections.Generic;

namespace Model.Localisation
{
    public static class ModelExtensions
    {
        /// <summary>
        /// Returns true as soon as one item's N equals name under the comparison, and false for an
        /// empty sequence.
        /// </summary>
        public static bool HasNamed<T>(this IEnumerable<T> items, string name,
            System.StringComparison comparison = System.StringComparison.Ordinal)
            where T : INamed
        {
            foreach (var item in items)
            {
                if (item.N.Equals(name, comparison))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first matching item, or default (null for reference types) when items is
        /// null or nothing matches. errorOnMissing only adds an ErrorOnce log entry keyed by the
        /// name; it never throws.
        /// </summary>
        public static T GetNamed<T>(this IEnumerable<T> items, string name,
            System.StringComparison comparison = System.StringComparison.Ordinal,
            bool errorOnMissing = false)
            where T : INamed
        {
            if (items == null)
            {
                return default;
            }
            
            foreach (var item in items)
            {
                if (item.N.Equals(name, comparison))
                {
                    return item;
                }
            }

            if (errorOnMissing)
            {
                PRIBEVAN.Log.ErrorOnce("Utils", $"FindByName:{name}",$"No matching entry found for '{typeof(T)}' with name {name}");
            }
            return default;
        }
        
        /// <summary>
        /// Collects each item's N in sequence order; an empty sequence yields an empty array.
        /// </summary>
        public static string[] ToKeysArray<T>(this IEnumerable<T> items) where  T: INamed 
        {
            var n = new List<string>();
            foreach (var item in items)
            {
                n.Add(item.N);
            }

            return n.ToArray();
        }
    }
    
    
}
