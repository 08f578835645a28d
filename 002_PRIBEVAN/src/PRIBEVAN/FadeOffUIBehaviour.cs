/*
 * Fades a UI element's canvas group in and out over FadeTime seconds and deactivates the owning
 * object once it has faded out. Enabling activates the owner, raises alpha from 0 to 1 a little
 * each frame, then turns on interactivity and reports completion. Disabling runs the reverse and
 * ends with SetActive(false). A FadeTime of 0 skips the loop and finishes in the same frame. The
 * cancel hooks snap the group straight to its fully shown or fully hidden state.
 */
using System.Collections;
using UnityEngine;



namespace PRIBEVAN
{
    public class FadeOffUIBehaviour : AbstractUIBehaviour, IEnableOverTime, IDisableOverTime, IFadeable
    {
        protected FadeOffUIBehaviour() { }


        public FadeOffUIBehaviour(AbstractUIElement behaviour, float fadeTime, CanvasGroup canvasGroup) : base(behaviour, canvasGroup)
        {
            // Negative fade times become 0, which selects the instant path in both coroutines.
            FadeTime = Mathf.Clamp(fadeTime, 0, float.MaxValue);
            // Only logs the problem; construction continues.
            Log.ErrorIf("UI", canvasGroup == null, "Fade transitions must have a canvasGroup, value was null!");
        }
        #region Properties
        /// <summary>
        /// Returns x seconds for the entire fade.
        /// </summary>
        public float FadeTime { get; private set; }
        /// <summary>
        /// Hides the base property behind a cast so the completion callbacks can be called on the
        /// element.
        /// </summary>
        private new AbstractUIElement Behaviour { get { return (AbstractUIElement)base.Behaviour; } }

        /// <summary>
        /// True because a finished fade-out deactivates the owner object, unlike HideUIBehaviour.
        /// </summary>
        public override bool IsDisablingObjects => true;
        #endregion

        #region Abstract Methods
        protected override void OnCancelledEnabling()
        {
            CanvasGroup.alpha = 1;
            CanvasGroup.interactable = true;
            // Restores the raycast setting recorded by the base class instead of forcing it on.
            CanvasGroup.blocksRaycasts = WasBlockingRaycasts;
        }

        protected override void OnCancelledDisabling()
        {
            CanvasGroup.alpha = 0;
            CanvasGroup.interactable = false;
            CanvasGroup.blocksRaycasts = false;
        }
        #endregion

        #region IEnumerator
        public IEnumerator Enabling(System.Action onComplete)
        {
            CanvasGroup canvasGroup = CanvasGroup;
            // Starting at 0 means every enable fades in from fully transparent, even if a previous
            // fade stopped partway.
            canvasGroup.alpha = 0;
            CanvasGroup.blocksRaycasts = WasBlockingRaycasts;

            // The owner is activated first so that the fade can be seen.
            if(!Owner.activeSelf) { Owner.SetActive(true); }

            if (FadeTime == 0)
            {
                canvasGroup.alpha = 1;
                canvasGroup.interactable = true;
                onComplete?.Invoke();
                Behaviour.OnEnabledCompleted();
                yield break;
            }

            // Each frame adds smoothDeltaTime divided by FadeTime, so the fade lasts about
            // FadeTime seconds: with FadeTime 2 at 60 fps about 0.0083 is added per frame, reaching 1
            // in about 120 frames.
            while (canvasGroup.alpha < 1)
            {
                float increaseBy = Time.smoothDeltaTime / FadeTime;
                canvasGroup.alpha = MathExtensions.IncrementUntil(canvasGroup.alpha, increaseBy, 1);
                yield return null;
            }
            // Interactivity is switched on only after the fade has finished.
            canvasGroup.interactable = true;
            onComplete?.Invoke();
            Behaviour.OnEnabledCompleted();
        }

        public IEnumerator Disabling(System.Action onComplete)
        {
            CanvasGroup canvasGroup = CanvasGroup;
            canvasGroup.alpha = 1;
            // Raycasts are cut at the start, so the fading panel stops catching clicks at once.
            CanvasGroup.blocksRaycasts = false;

            // An owner that is already inactive ends here, without calling onComplete or
            // OnDisabledCompleted.
            if (!Owner.activeSelf)
            {
                canvasGroup.interactable = false;
                yield break;
            }

            if (FadeTime == 0)
            {
                Owner.SetActive(false);
                canvasGroup.interactable = false;
                onComplete?.Invoke();
                Behaviour.OnDisabledCompleted();
                yield break;
            }
            while (canvasGroup.alpha > 0)
            {
                float decreaseBy = Time.smoothDeltaTime / FadeTime;
                canvasGroup.alpha = MathExtensions.DecrementUntil(canvasGroup.alpha, decreaseBy, 0);
                yield return null;
            }
            // Deactivation waits until alpha reaches 0, so the whole fade is seen.
            Owner.SetActive(false);
            canvasGroup.interactable = false;
            onComplete?.Invoke();
            Behaviour.OnDisabledCompleted();
        }

        #endregion
    }
}
