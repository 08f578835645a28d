/*
 * Animates page turns on a Book through its BookPageTurner by moving a drag point along a parabola
 * frame by frame, or steps pages instantly with no animation. Single flips run FlipForwards or
 * FlipBackwards as coroutines. FlipToPage starts FlipToSpecificPage, which chains those flips with
 * a pause between them until the book's Index reaches PageToFlipTo. The turner's IsFlipping flag
 * and the book's two coroutine handles act as locks, so a new flip is refused while any of them is
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    [RequireComponent(typeof(BookPageTurner))]
	public class BookAutoFlip : ManagedBehaviour
	{
        public int PageToFlipTo;
		public float PageFlipTime = 1;
		public float TimeBetweenPages = 1;
		public int AnimationFramesCount = 40;
		[SerializeField] Book _book;
		[SerializeField] BookPageTurner _bookPageTurner;
		/// <summary>
		/// Direction chosen by FlipToPage and read once when FlipToSpecificPage starts.
		/// </summary>
		DiaryFlipMode _mode;

		[SerializeField]
        Button _previousButton;
		[SerializeField]
		Button _nextButtons;
		

		protected override void OnAwake()
		{
			base.OnAwake();

			if (_bookPageTurner == null) _bookPageTurner = GetComponentInChildren<BookPageTurner>();
			if (_book == null) _book = GetComponentInChildren<Book>();
		}

		/// <summary>
		/// Flip to a specific page
		/// </summary>
		public void FlipToPage()
		{
			if (_bookPageTurner.IsFlipping) return;
			if (_book.Index == PageToFlipTo) return;
      		// Refused while either coroutine handle is set, so two flip sequences never drive the
      		// page turner at once.
      		if (_book.AutoFlipCoroutine != null || _book.FlippingCoroutine != null) return;

			_bookPageTurner.IsFlipping = true;
			_book.SkippedFromIndex = _book.Index;

			if (_book.Index > PageToFlipTo)
			{
				_mode = DiaryFlipMode.Backwards;
				// Index is set one page short of the target on the near side, e.g. going from 2 to
				// 7 it becomes 6 and from 9 to 3 it becomes 4. The loop in FlipToSpecificPage then
				// compares Index against PageToFlipTo from there.
				_book.Index = PageToFlipTo + 1;
			}
			else
			{
				_mode = DiaryFlipMode.Forwards;
				_book.Index = PageToFlipTo - 1;
			}

			_book.AutoFlipCoroutine = StartCoroutine(FlipToSpecificPage());
		}

		public void FlipForward()
		{
			if (_bookPageTurner.IsFlipping) return;
			if (_book.Index >= _bookPageTurner.TotalPageCount) return;
			if (_book.AutoFlipCoroutine != null || _book.FlippingCoroutine != null) return;

			_bookPageTurner.IsFlipping = true;

			// The drag point travels from xc + xl toward xc - xl in AnimationFramesCount steps of
			// dx. Example: bottom corners at x = -400 and 400 with y = -300 give xc = 0, xl = 360
			// and h = 270. With 40 frames this gives dx = 18, and with PageFlipTime 1 it gives
			// frameTime = 0.025 s.
			float frameTime = PageFlipTime / AnimationFramesCount;
			float xc = (_bookPageTurner.EndBottomRight.x + _bookPageTurner.EndBottomLeft.x) / 2;
			float xl = (_bookPageTurner.EndBottomRight.x - _bookPageTurner.EndBottomLeft.x) / 2 * .9f;
			float h = Mathf.Abs(_bookPageTurner.EndBottomRight.y) * .9f;
			float dx = xl * 2f / AnimationFramesCount;

			_book.FlippingCoroutine = StartCoroutine(FlipForwards(xc, xl, h, frameTime, dx));
		}

		public void FlipForwardInstantly()
		{
			// Changes the page at once; OnFlip is still invoked and the buttons are refreshed for
			// the new Index.
			if (_book.CanLoadNextPage())
			{
				_book.LoadNextPage();
				_bookPageTurner.OnFlip.Invoke();
				SetButtonStatesCorrespondingAvailablePages();
			}
		}

		/// <summary>
		/// Flip 1 page backward
		/// </summary>
		public void FlipBackward()
		{
			if (_bookPageTurner.IsFlipping) return;
			if (_book.Index <= 0) return;
      		if (_book.AutoFlipCoroutine != null || _book.FlippingCoroutine != null) return;

			_bookPageTurner.IsFlipping = true;

			float frameTime = PageFlipTime / AnimationFramesCount;
			float xc = (_bookPageTurner.EndBottomRight.x + _bookPageTurner.EndBottomLeft.x) / 2;
			float xl = (_bookPageTurner.EndBottomRight.x - _bookPageTurner.EndBottomLeft.x) / 2 * .9f;
			float h = Mathf.Abs(_bookPageTurner.EndBottomRight.y) * .9f;
			float dx = xl * 2f / AnimationFramesCount;

			_book.FlippingCoroutine = StartCoroutine(FlipBackwards(xc, xl, h, frameTime, dx));
		}

		public void FlipBackwardInstantly()
		{
			if (_book.CanLoadPreviousPage())
			{
				_book.LoadPreviousPage();
				_bookPageTurner.OnFlip.Invoke();
				SetButtonStatesCorrespondingAvailablePages();
			}
		}

		/// <summary>
        /// Animates and goes to a specific page
        /// </summary>
		IEnumerator FlipToSpecificPage()
		{
			float frameTime = PageFlipTime / AnimationFramesCount;
			float xc = (_bookPageTurner.EndBottomRight.x + _bookPageTurner.EndBottomLeft.x) / 2;
			float xl = (_bookPageTurner.EndBottomRight.x - _bookPageTurner.EndBottomLeft.x) / 2 * .9f;
			float h = Mathf.Abs(_bookPageTurner.EndBottomRight.y) * .9f;
			float dx = xl * 2f / AnimationFramesCount;

			switch(_mode)
			{
				case DiaryFlipMode.Forwards:
				while (_book.Index < PageToFlipTo)
				{
					// Each flip finishes before the pause begins, so animations never overlap
					// whatever TimeBetweenPages is.
					yield return StartCoroutine(FlipForwards(xc, xl, h, frameTime, dx));
					yield return new WaitForSeconds(TimeBetweenPages);
				}
				break;
				case DiaryFlipMode.Backwards:
				while (_book.Index > PageToFlipTo)
				{
					yield return StartCoroutine(FlipBackwards(xc, xl, h, frameTime, dx));
					yield return new WaitForSeconds(TimeBetweenPages);
				}
				break;
			}

			// Cleared last, so the lock holds through the pause that follows the final flip.
			_book.AutoFlipCoroutine = null;
		}

		IEnumerator FlipForwards(float xc, float xl, float h, float frameTime, float dx)
		{
			float x = xc + xl;	
			// y is -h at x = xc ± xl and 0 at xc, so the point rises to the middle and falls
			// again. With the example above, x = 360 gives y = -270 and x = 0 gives y = 0.
			float y = -h / (xl * xl) * (x - xc) * (x - xc);
			
			_bookPageTurner.DragRightPageToPoint(new Vector3(x, y, 0));

			for (int i = 0; i < AnimationFramesCount; i++)
			{
				y = -h / (xl * xl) * (x - xc) * (x - xc);
				_bookPageTurner.UpdateBookRTLToPoint(new Vector3(x, y, 0));
				yield return new WaitForSeconds(frameTime);
				// x moves only after the yield, so the last point drawn is xc - xl + dx, one step
				// short of the far edge.
				x -= dx;
			}
			// Releasing the page and clearing FlippingCoroutine ends the lock, even when this runs
			// nested inside FlipToSpecificPage.
			_bookPageTurner.ReleasePage();
			_book.FlippingCoroutine = null;
		}

		IEnumerator FlipBackwards(float xc, float xl, float h, float frameTime, float dx)
		{
			float x = xc - xl;
			float y = -h / (xl * xl) * (x - xc) * (x - xc);
			_bookPageTurner.DragLeftPageToPoint(new Vector3(x, y, 0));
			for (int i = 0; i < AnimationFramesCount; i++)
			{
				y = -h / (xl * xl) * (x - xc) * (x - xc);
				_bookPageTurner.UpdateBookLTRToPoint(new Vector3(x, y, 0));
				yield return new WaitForSeconds(frameTime);
				x += dx;
			}
			_bookPageTurner.ReleasePage();
			_book.FlippingCoroutine = null;
		}

		/// <summary>
		/// Sets the button interactable states when available pages
		/// </summary>
		public void SetButtonStatesCorrespondingAvailablePages()
		{
			// Either button may be left unassigned; a null button is skipped.
			if (_previousButton != null)
			{
				_previousButton.interactable = _book.CanLoadPreviousPage();
			}
			if (_nextButtons != null)
			{
				_nextButtons.interactable = _book.CanLoadNextPage();
			}
		}
	}
}
