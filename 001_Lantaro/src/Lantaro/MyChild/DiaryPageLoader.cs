/*
 * Builds the diary's pages from the player's inventory, taking photo, findable drawing and drawing
 * items in that order, wrapping each item as a page and then sorting the combined list. Bookmarks
 * are derived from that list, so the pages must be loaded before LoadBookmarks runs.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using System.Collections.Generic;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class DiaryPageLoader : BookPageLoader
    {
        [ContextMenu("LoadPages")]
        protected override void LoadAllValidPages()
        {
            // Cleared first because each item type's pages are appended, so a reload would
            // otherwise duplicate them.
            _validPages.Clear();
            LoadItemsOfType(ItemType.Photo);
            LoadItemsOfType(ItemType.FindableDrawing);
            LoadItemsOfType(ItemType.Drawing);
            SortPages();
        }

        private void LoadItemsOfType(ItemType type)
        {
            var inventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);
            var items = inventory.ItemsByType(type);

            var pages = new List<PageRule>();
            foreach (var item in items)
            {
                pages.Add(DiaryMonoDrawing.Create(item.Name));
            }

            _validPages.AddRange(pages);
        }

        private void SortPages()
        {
            _validPages.Sort();
        }

        [ContextMenu("LoadBookmarks")]
        protected override void LoadBookmarks()
        {
            BookmarkPages = new Dictionary<int, int>();
            int position = 0;
            for (int i = 0; i < _validPages.Count; i++)
            {
                if (_validPages[i] is DiaryChapter)
                {
                    // Positions count chapters only: chapters at indices 0 and 4 give bookmark 0
                    // for page 0 and bookmark 1 for page 4.
                    BookmarkPages.Add(position++, i);
                }
            }

            CheckAchievement.Instance.PhotoCollectionAchievement(TotalPageCount);
        }

        public override void LoadLeftPage(RectTransform parent)
        {
            _bookPageSpawner.SpawnLeftPage(nameof(DiaryBook), parent);
        }
    }
}
