/*
 * Shows and hides a UI element at once by activating or deactivating its owner and, when a canvas
 * group is present, setting its alpha and interactivity to match. Each request finishes within the
 * same call and reports back through the element's completion callbacks. Cancelling has nothing to
 * undo, because no transition runs over time.
 */
using UnityEngine;

namespace PRIBEVAN
{
    public class ToggleUIBehaviour : AbstractUIBehaviour
    {
        protected ToggleUIBehaviour() { }
        /// <summary>
        /// Passes no canvas group, so the null checks below skip the alpha and interactivity
        /// changes.
        /// </summary>
        public ToggleUIBehaviour(MonoBehaviour behaviour) : base(behaviour) { }
        public ToggleUIBehaviour(AbstractUIElement behaviour, CanvasGroup canvasGroup) : base(behaviour, canvasGroup) { }
        

        /// <summary>
        /// True because disabling deactivates the owner.
        /// </summary>
        public override bool IsDisablingObjects => true;
        private new AbstractUIElement Behaviour { get { return (AbstractUIElement)base.Behaviour; } }


        #region Abstract Methods
        protected override void OnCancelledEnabling()
        {
            // no behaviour
        }

        protected override void OnCancelledDisabling()
        {
            // no behaviour
        }
        #endregion

        #region Overriden Methods
        protected override void OnEnableRequest()
        {
            // The owner is activated first, so the element is live before alpha and interactivity
            // are restored.
            Owner.SetActive(true);
            if (CanvasGroup != null)
            {
                CanvasGroup.interactable = true;
                CanvasGroup.alpha = 1;
            }
            Behaviour.OnEnabledCompleted();
        }

        protected override void OnDisableRequest()
        {
            Owner.SetActive(false);
            if (CanvasGroup != null)
            {
                CanvasGroup.interactable = false;
                CanvasGroup.alpha = 0;
            }
            Behaviour.OnDisabledCompleted();
        }
        #endregion
    }
}
