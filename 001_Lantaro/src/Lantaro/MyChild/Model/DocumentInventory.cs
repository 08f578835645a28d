/*
 * An inventory of document items that caps how many documents without a due date it keeps. After a
 * successful add, it counts documents whose DueDate is 0. If that count exceeds five, it removes
 * undated documents in list order until the surplus is gone. Two queries compare DueDate with
 * GameTimeService.Instance.Day: one reports whether any document is due today, and the other
 * returns the name of the first one.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Storage;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class DocumentInventory : GameInventory
    {
        /// <summary>
        /// The most documents with DueDate 0 that survive an add; dated documents do not count
        /// toward it.
        /// </summary>
        private readonly int _maxNonImportant = 5;

        public override bool AddItem(string itemId, int quantity = 1, bool silentAdd = false)
        {
            // When the base inventory rejects the add, no trimming happens and false is passed
            // back.
            if (!base.AddItem(itemId, quantity, silentAdd))
                return false;

            if (NumNonPrioritaryDocuments() <= _maxNonImportant)
                return true;

            // Example: with 7 undated documents after the add, 7 − 5 = 2 must be removed.
            var numUnimportantDocuments = NumNonPrioritaryDocuments() - _maxNonImportant;

            for (var i = 0; i < Items.Count; i++)
            {
                var document = Items[i] as DocumentItem;
                if (document == null)
                    continue;

                // Documents with any non-zero due date are never removed by this trimming.
                if (document.DueDate != 0)
                    continue;

                RemoveItem(document.Name, false, true);
                numUnimportantDocuments--;
                // Removing an item shifts the later items down one slot, so stepping i back
                // revisits the slot that was just vacated instead of skipping an item.
                i--;

                // Returns as soon as the surplus reaches zero, so undated documents later in the
                // list stay.
                if (numUnimportantDocuments == 0)
                    return true;
            }
            return true;
        }

        public static DocumentInventory CreateDocument(string name, List<string> requiredItems, Dictionary<ItemType, List<string>> onAcquiredMacro, Dictionary<string, int> itemCount)
        {
            return new DocumentInventory { Name = name, _onItemOfTypeAcquiredMacro = onAcquiredMacro, _requiredItems = requiredItems, _itemCount = itemCount };
        }

        public bool HaveDueDateDocuments()
        {
            if (Items.Count == 0)
                return false;
            // The loop keeps running after a match, but the result is still just whether at least
            // one document is due on the current day.
            var haveDueDateDocuments = false;

            var documentItems = ItemsByType(ItemType.Document);

            foreach (var documentItem in documentItems)
            {
                var document = documentItem as DocumentItem;
                if (document == null)
                    continue;

                if (document.DueDate == GameTimeService.Instance.Day)
                    haveDueDateDocuments = true;
            }

            return haveDueDateDocuments;
        }

        public string GetFirstDueDocumentName()
        {
            var documentItems = ItemsByType(ItemType.Document);

            foreach (var documentItem in documentItems)
            {
                var document = documentItem as DocumentItem;
                if (document == null)
                    continue;
                // The first match in ItemsByType order wins; when no document is due today, an
                // empty string is returned rather than null.
                if (document.DueDate == GameTimeService.Instance.Day)
                    return document.Name;
            }
            return string.Empty;
        }

        private int NumNonPrioritaryDocuments()
        {
            var numUnimportantDocuments = 0;

            if (Items.Count == 0)
                return numUnimportantDocuments;

            var documentItems = ItemsByType(ItemType.Document);

            foreach (var documentItem in documentItems)
            {
                var document = documentItem as DocumentItem;
                // Items of type Document that are not DocumentItem instances are not counted.
                if (document != null && document.DueDate == 0)
                    numUnimportantDocuments++;
            }
            return numUnimportantDocuments;
        }
    }
}
