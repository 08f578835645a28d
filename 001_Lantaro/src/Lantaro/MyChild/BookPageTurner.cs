using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using PRIBEVAN;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Turns the pages of a Book by dragging a page corner. Points are in the book panel's local
    /// space, whose origin is the middle of the spine: a right page dragged past the spine to the
    /// left turns forward, a left page dragged past it to the right turns back.
    /// </summary>
    public class BookPageTurner : ManagedBehaviour
    {
        enum DragSide { None, Right, Left }

        [SerializeField] Book _book;
        /// <summary>
        /// The panel that holds both pages; its size gives the bottom corners.
        /// </summary>
        [SerializeField] RectTransform _bookPanel;
        /// <summary>
        /// Holds the page shown next on the right-hand side.
        /// </summary>
        public Image RightNext;

        /// <summary>
        /// Raised each time a page has been turned.
        /// </summary>
        public UnityEvent OnFlip = new UnityEvent();

        public bool IsFlipping { get; set; }

        DragSide _dragSide = DragSide.None;
        Vector3 _followPoint;

        public int TotalPageCount
        {
            get { return _book.TotalPageCount; }
        }

        public Vector3 EndBottomRight
        {
            get { return new Vector3(_bookPanel.rect.width / 2, -_bookPanel.rect.height / 2, 0); }
        }

        public Vector3 EndBottomLeft
        {
            get { return new Vector3(-_bookPanel.rect.width / 2, -_bookPanel.rect.height / 2, 0); }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            if (_book == null) _book = GetComponentInParent<Book>();
            if (_bookPanel == null) _bookPanel = GetComponent<RectTransform>();
        }

        public void DragRightPageToPoint(Vector3 point)
        {
            _dragSide = DragSide.Right;
            _followPoint = point;
        }

        public void DragLeftPageToPoint(Vector3 point)
        {
            _dragSide = DragSide.Left;
            _followPoint = point;
        }

        /// <summary>
        /// Moves the dragged right page's corner, right to left.
        /// </summary>
        public void UpdateBookRTLToPoint(Vector3 point)
        {
            _followPoint = point;
        }

        /// <summary>
        /// Moves the dragged left page's corner, left to right.
        /// </summary>
        public void UpdateBookLTRToPoint(Vector3 point)
        {
            _followPoint = point;
        }

        /// <summary>
        /// Lets go of the dragged page: past the spine it turns, short of it it falls back.
        /// </summary>
        public void ReleasePage()
        {
            float spine = (EndBottomRight.x + EndBottomLeft.x) / 2;
            bool turned = false;
            if (_dragSide == DragSide.Right && _followPoint.x < spine && _book.CanLoadNextPage())
            {
                _book.LoadNextPage();
                turned = true;
            }
            else if (_dragSide == DragSide.Left && _followPoint.x > spine && _book.CanLoadPreviousPage())
            {
                _book.LoadPreviousPage();
                turned = true;
            }

            _dragSide = DragSide.None;
            IsFlipping = false;
            if (turned) OnFlip.Invoke();
        }

        /// <summary>
        /// Destroys the spawned pages (the children that carry a BookPagePopulater) under parent.
        /// </summary>
        public void DestroyChildrenPopulaters(GameObject parent)
        {
            foreach (var populater in parent.GetComponentsInChildren<BookPagePopulater>(true))
            {
                Destroy(populater.gameObject);
            }
        }
    }
}
