// Stand-in for UnityEngine.UI.Selectable (Unity UI): interactable state (own flag and parent CanvasGroups) and state transitions
// (no pointer or selection states here: normal or disabled).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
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

        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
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

        protected SelectionState currentSelectionState => IsInteractable() ? SelectionState.Normal : SelectionState.Disabled;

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
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable()
        {
            DoStateTransition(currentSelectionState, true);
            base.OnDisable();
        }
    }
}
