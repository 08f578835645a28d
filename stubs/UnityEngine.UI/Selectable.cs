// Stand-in for UnityEngine.UI.Selectable (Unity UI): interactable state (own flag and parent CanvasGroups), pointer/selection state and state transitions.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour,
        IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Selected,
            Disabled
        }

        [SerializeField] bool m_Interactable = true;

        bool m_PointerInside;
        bool m_PointerDown;
        bool m_HasSelection;

        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                var es = EventSystem.current;
                if (!m_Interactable && es != null && es.currentSelectedGameObject == gameObject)
                    es.SetSelectedGameObject(null);
                EvaluateAndTransition(false);
            }
        }

        /// <summary>Own flag, and no CanvasGroup on this object or above (up to one that ignores its parents) turned off.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled) continue;
                    if (!group.interactable) return false;
                    if (group.ignoreParentGroups) stop = true;
                }
                if (stop) break;
            }
            return true;
        }

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable()) return SelectionState.Disabled;
                if (m_PointerDown) return SelectionState.Pressed;
                if (m_HasSelection) return SelectionState.Selected;
                if (m_PointerInside) return SelectionState.Highlighted;
                return SelectionState.Normal;
            }
        }

        /// <summary>Shows the state (colour tint, sprite swap or animation in Unity); nothing is drawn here.</summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }

        void EvaluateAndTransition(bool instant)
        {
            if (!IsActive()) return;
            DoStateTransition(currentSelectionState, instant);
        }

        internal void OnCanvasGroupChanged() => EvaluateAndTransition(false);

        protected override void OnEnable()
        {
            base.OnEnable();
            var es = EventSystem.current;
            m_HasSelection = es != null && es.currentSelectedGameObject == gameObject;
            m_PointerDown = false;
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable()
        {
            m_PointerInside = false;
            m_PointerDown = false;
            m_HasSelection = false;
            DoStateTransition(currentSelectionState, true);
            base.OnDisable();
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            var es = EventSystem.current;
            if (IsInteractable() && es != null) es.SetSelectedGameObject(gameObject, eventData);
            m_PointerDown = true;
            EvaluateAndTransition(false);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_PointerDown = false;
            EvaluateAndTransition(false);
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            m_PointerInside = true;
            EvaluateAndTransition(false);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            m_PointerInside = false;
            EvaluateAndTransition(false);
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            m_HasSelection = true;
            EvaluateAndTransition(false);
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            m_HasSelection = false;
            EvaluateAndTransition(false);
        }
    }
}
