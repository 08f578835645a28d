/*
 * Raises one of two UnityEvents for a document item, depending on whether that item skips
 * searching.
 */
using UnityEngine;
using UnityEngine.Events;
using Lantaro.MyChild;
using PRIBEVAN;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
    public class TestForDocument : ManagedBehaviour
    {
        public UnityEvent OnDocumentSkipSearching;
        public UnityEvent OnDocumentDontSkipSearch;

        public void UpatedGameitem(GameItem newItem)
        {
            DocumentItem item = newItem as DocumentItem;
            // Null items and items that are not a DocumentItem are ignored, and neither event is
            // raised.
            if (item == null)
            {
                return;
            }

            if (!item.SkipSearching)
            {
                OnDocumentDontSkipSearch.Invoke();
            }
            else
            {
                OnDocumentSkipSearching.Invoke();
            }
        }
    }
}
