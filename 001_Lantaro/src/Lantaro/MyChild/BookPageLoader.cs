/*
 * Base for a component that builds a book's list of valid pages and its bookmarks, and spawns one
 * page at a time through a BookPageSpawner. LoadBook calls the subclass's LoadAllValidPages and
 * LoadBookmarks and then UpdateBookmarks. UpdateBookmarks reads BookmarkPages, so LoadBookmarks
 * must set that dictionary first.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using Lantaro.MyChild.Model;
using PRIBEVAN;

namespace Lantaro.MyChild
{
    public abstract class BookPageLoader : ManagedBehaviour
	{
		public List<Button> BookmarkButtons = new List<Button>();
        
        protected List<PageRule> _validPages = new List<PageRule>();

		[SerializeField] protected BookPageSpawner _bookPageSpawner = null;
		[SerializeField] protected BookPageTurner _bookPageTurner = null;
		
		public Dictionary<int, int> BookmarkPages { get; protected set; }

		protected override void OnAwake()
		{
			base.OnAwake();

			if (_bookPageSpawner == null) _bookPageSpawner = GetComponentInChildren<BookPageSpawner>();
			if (_bookPageTurner == null) _bookPageTurner = GetComponentInChildren<BookPageTurner>();
		}

        public void LoadBook()
		{
			LoadAllValidPages();
			LoadBookmarks();
			UpdateBookmarks();
		}

		/// <summary>
		/// Update the bookmarks with the correct file indexes
		/// </summary>
		protected virtual void UpdateBookmarks()
		{
			for (int i = 0; i < BookmarkButtons.Count; ++i)
			{
				// Button i is keyed by its position in BookmarkButtons. A button with no entry is
				// disabled; a button with an entry is enabled and given its target page.
				if (!BookmarkPages.ContainsKey(i))
				{
					BookmarkButtons[i].interactable = false;
				}
				else
				{
					BookmarkButtons[i].interactable = true;
					var flip = BookmarkButtons[i].GetComponent<BookAutoFlip>();
					if (flip == null)
					{
						// The button has already been made interactable; only its target page is
						// left unset.
						Log.Error("Was unable to find BookAutoFlip component on button " + BookmarkButtons[i].gameObject.name, BookmarkButtons[i].gameObject);
						continue;
					}
					flip.PageToFlipTo = BookmarkPages[i];
				}
			}
		}
		public abstract void LoadLeftPage(RectTransform parent);
		protected abstract void LoadAllValidPages();
		protected abstract void LoadBookmarks();
		public virtual int TotalPageCount
		{
            get 
            {
                // Pages load on first use. If loading finds none, the count stays 0 and every
                // later read loads again.
                if (_validPages.Count == 0)
                {
                    LoadAllValidPages();
                }
                return _validPages.Count;
            }
        }

		public virtual void LoadPage( int index, RectTransform parent, bool  instant=false )
		{
			// With instant set, the parent's existing page content is destroyed before the new
			// page is spawned.
			if (instant && _bookPageTurner != null)
			{	                
                _bookPageTurner.DestroyChildrenPopulaters(parent.gameObject);
			}

            if(_validPages.Count == 0)
            {
                LoadAllValidPages();
            }

			// Index must lie in 0..Count-1: with 3 pages, index 3 logs an error and spawns
			// nothing.
			if (index < 0 || index >= _validPages.Count)
			{
				Log.Error("Unable to load page at index " + index + " with " + _validPages.Count +" pages loaded");
				return;
			}

			if (_bookPageSpawner == null) {
				Log.Error("Unable to spawn page " + _validPages[index].Name + " since there is no BookPageSpawner");
				return;
			}

			_bookPageSpawner.SpawnPage(_validPages[index], parent);
		}
	}
}
