/*
 * Fades a UI element's canvas group in and out like FadeOffUIBehaviour, but keeps the owning
 * object active the whole time and hides it only through alpha, interactivity and raycast
 * blocking. Enabling activates the owner if needed and raises alpha to 1 over FadeTime seconds.
 * Disabling also makes sure the owner is active, lowers alpha to 0, and then turns off interaction
 * and raycasts. Both report through onComplete and the element's completion callbacks, including
 * on the instant path taken when FadeTime is 0.
 */
using System.Collections;
using UnityEngine;


namespace PRIBEVAN
{
    public class HideUIBehaviour : AbstractUIBehaviour, IEnableOverTime, IDisableOverTime, IFadeable
    {
        bool _wasBlockingRaycasts;

        protected HideUIBehaviour() { }


        public HideUIBehaviour(AbstractUIElement behaviour, float fadeTime, CanvasGroup canvasGroup) : base(behaviour, canvasGroup)
        {
            // Negative values are clamped to 0, which is the instant case.
            FadeTime = Mathf.Clamp(fadeTime, 0, float.MaxValue);
            Log.ErrorIf("UI", canvasGroup == null, "Fade transitions must have a canvasGroup, value was null!");
        }
        #region Properties
        /// <summary>
        /// Returns x seconds for the entire fade.
        /// </summary>
        public float FadeTime { get; private set; }
        private new AbstractUIElement Behaviour { get { return (AbstractUIElement)base.Behaviour; } }
        /// <summary>
        /// False because this behaviour only makes the object invisible and never deactivates it.
        /// </summary>
        public override bool IsDisablingObjects => false;
        #endregion

        #region Abstract Methods
        protected override void OnCancelledEnabling()
        {
            CanvasGroup.alpha = 1;
            CanvasGroup.interactable = true;
            // Returns raycast blocking to the value the base class recorded.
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
            // Alpha is reset to 0 so each enable fades in from fully transparent.
            canvasGroup.alpha = 0;

            if(!Owner.activeSelf) { Owner.SetActive(true); }

            // The instant path still reports completion and invokes onComplete.
            if(FadeTime == 0)
            {
                canvasGroup.interactable = true;
                canvasGroup.blocksRaycasts = WasBlockingRaycasts;
                canvasGroup.alpha = 1;
                onComplete?.Invoke();
                Behaviour.OnEnabledCompleted();
                yield break;
            }

            while (canvasGroup.alpha < 1)
            {
                // Rate shrinks as FadeTime grows: FadeTime 1 at 60 fps adds about 0.0167 per frame, about
                // 60 frames in total.
                float increaseBy = Time.smoothDeltaTime / FadeTime;
                canvasGroup.alpha = MathExtensions.IncrementUntil(canvasGroup.alpha, increaseBy, 1);
                yield return null;
            }
            canvasGroup.interactable = true;
            // Raycasts and interactivity come back only after the fade completes;
            // FadeOffUIBehaviour restores raycasts at the start instead.
            canvasGroup.blocksRaycasts = WasBlockingRaycasts;
            onComplete?.Invoke();
            Behaviour.OnEnabledCompleted();
        }

        public IEnumerator Disabling(System.Action onComplete)
        {
            CanvasGroup canvasGroup = CanvasGroup;
            canvasGroup.alpha = 1;

            // Activates the owner so the fade-out still plays when it starts from an inactive
            // object; the object stays active afterwards.
            if (!Owner.activeSelf) { Owner.SetActive(true); }

            if (FadeTime == 0)
            {
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
                canvasGroup.alpha = 0;
                onComplete?.Invoke();
                Behaviour.OnDisabledCompleted();
                yield break;
            }
            // Removes smoothDeltaTime / FadeTime each frame, the same rate as the fade-in, and
            // DecrementUntil stops the value at 0.
            while (canvasGroup.alpha > 0)
            {
                float decreaseBy = Time.smoothDeltaTime / FadeTime;
                canvasGroup.alpha = MathExtensions.DecrementUntil(canvasGroup.alpha, decreaseBy, 0);
                yield return null;
            }
            // The owner stays active here; only interaction and raycasts are turned off.
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
            onComplete?.Invoke();
            Behaviour.OnDisabledCompleted();
        }

        #endregion
    }
}
