/*
 * Builds the historical book's pages from the unlocked HistoricalBook entries in the rules, in
 * priority order. It then records each chapter's page index as a bookmark and reports the page
 * count to the achievement check.
 */
using PRIBEVAN;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class HistoricalPageLoader : BookPageLoader
    {
        [ContextMenu("LoadPages")]
        protected override void LoadAllValidPages()
        {
            // Keeps only unlocked pages, ordered by Priority with Index breaking ties.
            var pages = GameRules<MyChildRules>.GetAs<PageRule, HistoricalBook>(true)
                .Where(t => t.IsUnlocked)
                .OrderBy(t => t.Priority)
                .ThenBy(t => t.Index);

            // Each entry is upcast to PageRule so the result fits the base class's page list.
            // ToList replaces the list rather than appending to it, so no clearing is needed.
            var list = pages.Select<HistoricalBook, PageRule>(t => t);
            _validPages = list.ToList();
        }

        [ContextMenu("LoadBookmarks")]
        protected override void LoadBookmarks()
        {
            BookmarkPages = new Dictionary<int, int>();
            int position = 0;
            for (int i = 0; i < _validPages.Count; i++)
            {
                if (_validPages[i] is HistoricalChapter)
                {
                    BookmarkPages.Add(position++, i);
                }
            }

            CheckAchievement.Instance.DiaryAchievement(_validPages.Count);
        }

        public override void LoadLeftPage(RectTransform parent)
        {
            _bookPageSpawner.SpawnLeftPage(nameof(HistoricalBook), parent);
        }
    }
}
