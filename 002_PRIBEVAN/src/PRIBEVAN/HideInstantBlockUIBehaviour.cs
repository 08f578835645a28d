/*
 * Fades a panel's CanvasGroup alpha frame by frame while keeping the owner active. Interactable
 * and blocksRaycasts are switched before the fade starts rather than after it ends. The class
 * names IEnableOverTime and IDisableOverTime again, so calls through those interfaces reach these
 * new methods. Calls through a HideUIBehaviour reference still reach the base versions.
 */
using System.Collections;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Fades like HideUIBehaviour and keeps the owner active, but input changes at the start of
    /// the fade: a showing panel takes clicks at once, a hiding one stops taking them at once.
    /// </summary>
    public class HideInstantBlockUIBehaviour : HideUIBehaviour, IEnableOverTime, IDisableOverTime
    {
        public HideInstantBlockUIBehaviour(AbstractUIElement behaviour, float fadeTime, CanvasGroup canvasGroup) : base(behaviour, fadeTime, canvasGroup)
        {
        }

        /// <summary>
        /// Casts the base Behaviour back to AbstractUIElement, the type the constructor takes, so
        /// the completion callbacks can be called on it.
        /// </summary>
        private new AbstractUIElement Behaviour { get { return (AbstractUIElement)((AbstractUIBehaviour)this).Behaviour; } }

        public new IEnumerator Enabling(System.Action onComplete)
        {
            CanvasGroup canvasGroup = CanvasGroup;
            canvasGroup.alpha = 0;

            if (!Owner.activeSelf) { Owner.SetActive(true); }

            // Input is set before any frame of the fade, so a half-visible panel already takes
            // clicks, raycasts included if it blocked them before.
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = WasBlockingRaycasts;

            // Each frame adds smoothDeltaTime / FadeTime to alpha. With FadeTime 0.5 at 60 fps
            // that is about 1/30 per frame, roughly 30 frames. A FadeTime of 0 skips the loop
            // entirely.
            while (FadeTime > 0 && canvasGroup.alpha < 1)
            {
                canvasGroup.alpha = MathExtensions.IncrementUntil(canvasGroup.alpha, Time.smoothDeltaTime / FadeTime, 1);
                yield return null;
            }
            canvasGroup.alpha = 1;
            // onComplete runs before the element's own completion callback.
            onComplete?.Invoke();
            Behaviour.OnEnabledCompleted();
        }

        public new IEnumerator Disabling(System.Action onComplete)
        {
            CanvasGroup canvasGroup = CanvasGroup;
            canvasGroup.alpha = 1;

            // The owner is activated even when hiding, since the coroutine needs it active to fade
            // and the owner stays active afterwards.
            if (!Owner.activeSelf) { Owner.SetActive(true); }

            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;

            while (FadeTime > 0 && canvasGroup.alpha > 0)
            {
                canvasGroup.alpha = MathExtensions.DecrementUntil(canvasGroup.alpha, Time.smoothDeltaTime / FadeTime, 0);
                yield return null;
            }
            canvasGroup.alpha = 0;
            onComplete?.Invoke();
            Behaviour.OnDisabledCompleted();
        }
    }
}
