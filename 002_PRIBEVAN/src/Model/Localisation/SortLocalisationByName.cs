/*
 * Compares INamed items by their N strings with string.Compare, which uses the current culture's
 * rules; a null N sorts before any non-null one.
 */
using System.Collections.Generic;

namespace Model.Localisation
{
    /// <summary>
    /// Basic sort utility for localisation entries
    /// </summary>
    public class SortLocalisationByName<TNamed> : IComparer<TNamed> where TNamed : class, INamed
    {
        public SortLocalisationByName() { }

        public int Compare(TNamed namedItem, TNamed otherNamedItem)
        {
            return string.Compare(namedItem.N, otherNamedItem.N);
        }
    }
}
