/*
 * Pages through items in blocks the size of the display list. A 1-based _currentPage is kept
 * alongside Index = (page - 1) * DisplayCount. Next and Previous wrap between page 1 and
 * _maxPages, a serialized cap raised to at least 1 once the game loads. Without looping they also
 * disable the Button component on reaching the first or last page, while the inherited button
 * states toggle the buttons' GameObjects. When every item fits on one page, the button refresh
 * hides both buttons and returns to page 1.
 */
using UnityEngine;

namespace Lantaro.MyChild.Inventory
{
    public class ItemGroupInventoryDisplay: ItemInventoryDisplay
    {
        /// <summary>
        /// Upper page bound for wrapping; raised to 1 in OnGameLoaded if set lower.
        /// </summary>
        [SerializeField] private int _maxPages = 0;
        /// <summary>
        /// Pages count from 1, so page 1 starts at Index 0.
        /// </summary>
        private int _currentPage = 1;

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            _maxPages = Mathf.Max(_maxPages, 1);

            // Example: with 4 slots and 3 items, page 1 already reaches the end (4 >= 3), so
            // Next is disabled. This toggles the Button component, while ButtonNextState toggles
            // its GameObject.
            if (_loopDisplay == false && (_currentPage * DisplayCount) >= ItemCount && _nextButton != null)
            {
                _nextButton.enabled = false;
            }

            if (_loopDisplay == false && ((_currentPage - 1) <= 0) && _previousButton != null)
            {
                _previousButton.enabled = false;
            }
        }

        protected override void UpdateButtonDisplayInternal()
        {
            // Example: 4 slots and 3 items fit on one page, so paging buttons are pointless.
            if (ItemCount <= _itemDisplayList.Count)
            {
                // Buttons are hidden only when both are assigned.
                if (_nextButton != null && _previousButton != null)
                {
                    ButtonNextState = false;
                    ButtonPreviousState = false;   
                }

                // Returns to page 1 and redraws. The nested UpdateDisplay calls this method again,
                // but with _currentPage now 1 that call does not recurse further.
                if (_currentPage > 1)
                {
                    ResetIndex();
                    UpdateDisplay();
                }
                return;
            }

            if (_loopDisplay)
            {
                if (_nextButton != null && _previousButton != null)
                {
                    ButtonNextState = true;
                    ButtonPreviousState = true;   
                }

                return;
            }

            if (_nextButton != null && _previousButton != null)
            {
                ButtonNextState = true;
                ButtonPreviousState = true;
            }
        }

        protected override int NumItemsToDisplay{
            get { return _itemDisplayList.Count; }
        }

        protected override void NextInternal()
        {
            if (_previousButton != null)
            {
                _previousButton.enabled = true;
            }

            // Wraps at _maxPages whether or not looping is on. _maxPages may exceed the number of
            // pages that hold items.
            if (_currentPage == _maxPages)
            {
                _currentPage = 1;
            }
            else
            {
                _currentPage++;
            }

            Index = (_currentPage - 1) * DisplayCount;

            // Example with 3 slots and 7 items: page 3 gives 9 >= 7, so Next is disabled on the
            // last filled page.
            if (_loopDisplay == false && (_currentPage * DisplayCount) >= ItemCount && _nextButton != null)
            {
                _nextButton.enabled = false;
            }

            // Example with looping: 3 slots, 7 items, page 4 gives Index 9, past the end, so it
            // wraps to page 1. Without looping, the base UpdateDisplayInternal resets Index and
            // page instead.
            if (Index >= ItemCount && _loopDisplay)
            {
                Index = 0;
                _currentPage = 1;
            }

            UpdateDisplayInternal();
        }

        protected override void PreviousInternal()
        {
            if (_nextButton != null)
            {
                _nextButton.enabled = true;
            }

            if (_currentPage == 1)
            {
                // Wraps back to _maxPages. The loop below then walks down to the last page that
                // actually starts on an item.
                _currentPage = _maxPages;
            }
            else
            {
                _currentPage--;
            }

            Index = (_currentPage - 1) * DisplayCount;

            if (_loopDisplay == false && ((_currentPage - 1) <= 0) && _previousButton != null)
            {
                _previousButton.enabled = false;
            }

            // Example with 3 slots, 7 items and _maxPages 5: page 5 gives Index 12, page 4 gives
            // 9, and page 3 gives 6, which stops the loop.
            while (Index >= ItemCount && _currentPage > 1)
            {
                _currentPage--;
                Index = (_currentPage - 1) * DisplayCount;
            }

            UpdateDisplayInternal();
        }

        protected override void ResetIndexInternal()
        {
            // Also resets the page, so the base class's out-of-range reset puts the view back on
            // page 1 as well.
            Index = 0;
            _currentPage = 1;
        }
    }
}
