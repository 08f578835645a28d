/*
 * Orders named items by Name with string.Compare, which uses the current culture and sorts a null
 * name first.
 */
using System.Collections.Generic;
using PRIBEVAN.Storage;

namespace PRIBEVAN.Sorting
{
    public class SortByName<TNamed> : IComparer<TNamed> where TNamed : class, INamed
    {
        public int Compare(TNamed namedItem, TNamed otherNamedItem)
        {
            return string.Compare(namedItem.Name, otherNamedItem.Name);
        }
    }
}
