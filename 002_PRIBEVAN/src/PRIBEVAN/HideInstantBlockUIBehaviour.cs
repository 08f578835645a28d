using System.Collections;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Fades like HideUIBehaviour and keeps the owner active, but input changes at the start of
    /// the fade: a showing panel takes clicks at once, a hiding one stops taking them at once.
    /// </summary>
    public class HideInstantBlockUIBehaviour : AbstractUIBehaviour, IEnableOverTime, IDisableOverTime, IFadeable
    {
        float _fadeMultiplier = 1.5f;

        protected HideInstantBlockUIBehaviour() { }

        public HideInstantBlockUIBehaviour(AbstractUIElement behaviour, float fadeTime, CanvasGroup canvasGroup) : base(behaviour, canvasGroup)
        {
            FadeTime = Mathf.Clamp(fadeTime, 0, float.MaxValue);
            Log.ErrorIf("UI", canvasGroup == null, "Fade transitions must have a canvasGroup, value was null!");
        }

        #region Properties
        /// <summary>
        /// Returns x seconds for the entire fade.
        /// </summary>
        public float FadeTime { get; private set; }
        private new AbstractUIElement Behaviour { get { return (AbstractUIElement)base.Behaviour; } }
        public override bool IsDisablingObjects => false;
        #endregion

        #region Abstract Methods
        protected override void OnCancelledEnabling()
        {
            CanvasGroup.alpha = 1;
            CanvasGroup.interactable = true;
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
            canvasGroup.alpha = 0;

            if (!Owner.activeSelf) { Owner.SetActive(true); }

            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = WasBlockingRaycasts;

            while (FadeTime > 0 && canvasGroup.alpha < 1)
            {
                float increaseBy = FadeTime * Time.smoothDeltaTime * _fadeMultiplier;
                canvasGroup.alpha = MathExtensions.IncrementUntil(canvasGroup.alpha, increaseBy, 1);
                yield return null;
            }
            canvasGroup.alpha = 1;
            onComplete?.Invoke();
            Behaviour.OnEnabledCompleted();
        }

        public IEnumerator Disabling(System.Action onComplete)
        {
            CanvasGroup canvasGroup = CanvasGroup;
            canvasGroup.alpha = 1;

            if (!Owner.activeSelf) { Owner.SetActive(true); }

            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;

            while (FadeTime > 0 && canvasGroup.alpha > 0)
            {
                float decreaseBy = FadeTime * Time.smoothDeltaTime * _fadeMultiplier;
                canvasGroup.alpha = MathExtensions.DecrementUntil(canvasGroup.alpha, decreaseBy, 0);
                yield return null;
            }
            canvasGroup.alpha = 0;
            onComplete?.Invoke();
            Behaviour.OnDisabledCompleted();
        }
        #endregion
    }
}
