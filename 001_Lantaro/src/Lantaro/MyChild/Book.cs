/*
 * Drives a paged book. Run restores the saved page index, clears an unread flag, has the page
 * loader build its page list and shows the current page. The next and previous methods move Index
 * by one, save it and load that page. BookAutoFlip reads and writes Index, SkippedFromIndex and
 * the two coroutine fields, so these are state shared between the two classes.
 */
using UnityEngine;
using UnityEngine.Events;
using PRIBEVAN;
using PRIBEVAN.Commands;

namespace Lantaro.MyChild
{
    public class Book : ManagedBehaviour, IRun
	{
		public int Index { get; set; }
		public int SkippedFromIndex { get; set; }
		public int TotalPageCount { get { return _PageLoader.TotalPageCount; } }

		[PRIBEVAN.GlobalPropertyAttribute(typeof(int))]
		[SerializeField]
		string _saveIndexToProperty = null;
		[PRIBEVAN.GlobalPropertyAttribute( typeof(bool) )]
		[SerializeField]
		string _unreadProperty = null;

		[SerializeField] BookPageLoader _PageLoader;
		[SerializeField] BookPageTurner _pageTurner;

		public UnityEvent OnBookOpened = null;

		public Coroutine AutoFlipCoroutine;
		public Coroutine FlippingCoroutine;

		public void Run()
		{
            // Reset index
			Index = 0;

            // Load the bookmark for the book
            Index = TryGetIndexFromProperty();

			// The unread flag is changed only if the property already exists, so opening the book
			// never creates it.
			if( !string.IsNullOrEmpty(_unreadProperty) )
            {
				if( GlobalProperties.Contains(_unreadProperty) )
				{
					GlobalProperties.Set(_unreadProperty, false);
				}
            }

			// -1 marks that no jump is in progress; BookAutoFlip.FlipToPage stores the index it
			// jumped from here.
			SkippedFromIndex = -1;

			if (_PageLoader == null)
			{
				Log.Warn("Book", "No pageloader found, unable to load pages for book " + gameObject.name);
				return;
			}

			_PageLoader.LoadBook();

			if(OnBookOpened != null) OnBookOpened.Invoke();

			// Load the first page
			if (_pageTurner != null) _PageLoader.LoadPage(Index, _pageTurner.RightNext.rectTransform, true);
		}

		public void LoadNextPage()
		{
			if (!CanLoadNextPage()) return;

			Index += 1;

			SaveIndexToProperty();

			// Load next page
		    _PageLoader.LoadPage(Index, _pageTurner.RightNext.rectTransform, true);
		}


		public bool CanLoadNextPage()
		{
			// Index is zero-based: with 5 pages the last index is 4, and 4 < 5 - 1 is false. With
			// no pages this is always false.
			return Index < TotalPageCount - 1;
		}

		public void LoadPreviousPage()
		{
			if (!CanLoadPreviousPage()) return;

			Index -= 1;

			SaveIndexToProperty();

			// Load previous page
			_PageLoader.LoadPage(Index, _pageTurner.RightNext.rectTransform, true);
		}

		public bool CanLoadPreviousPage()
		{
			return Index > 0;
		}

		int TryGetIndexFromProperty()
		{
			if (string.IsNullOrEmpty(_saveIndexToProperty)) return 0;

			// Passes 0 as the default, the same value returned when no property name is
			// configured.
			return GlobalProperties.Get(_saveIndexToProperty, 0);
		}

		void SaveIndexToProperty()
		{
			if (string.IsNullOrEmpty(_saveIndexToProperty)) return; 
			GlobalProperties.Set(_saveIndexToProperty, Index);
		}

        /// <summary>
        /// Clearing the handles lets BookAutoFlip's null checks accept new flips once the book is
        /// enabled again.
        /// </summary>
        void OnDisable()
        {
			AutoFlipCoroutine = null;
			FlippingCoroutine = null;
        }
	}
}
