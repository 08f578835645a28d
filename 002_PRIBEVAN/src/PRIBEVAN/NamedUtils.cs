/*
 * Collects the Name of each INamed item, in enumeration order, into a new array; a null collection
 * gives an empty array.
 */
using System.Collections.Generic;
using PRIBEVAN.Storage;

namespace PRIBEVAN
{
    public static class NamedUtils
    {
        public static string[] GetNames<T>(this IEnumerable<T> collection) where T : INamed
        {
            var names = new List<string>();
            if(collection == null)
            {
                return names.ToArray();
            }
            foreach(var named in collection)
            {
                names.Add(named.Name);
            }
            return names.ToArray();
        }
    }
}
