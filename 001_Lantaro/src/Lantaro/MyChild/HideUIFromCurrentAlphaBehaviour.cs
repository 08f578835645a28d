using System.Collections;
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild
{
	/// <summary>
	/// Fades a `CanvasGroup` in or out starting from whatever alpha it has now. Hiding leaves the
	/// owner object active at alpha 0, non-interactable and not blocking raycasts. Showing restores
	/// the previous raycast-blocking flag. A `FadeTime` of 0 jumps straight to the end state. Each
	/// fade calls its `onComplete` and then the element's completion hook, and a cancelled fade
	/// snaps to the end state it was moving away from.
	/// </summary>
	public class HideUIFromCurrentAlphaBehaviour : AbstractUIBehaviour, IFadeable
	{
		protected HideUIFromCurrentAlphaBehaviour() : base()
		{
		}

		public HideUIFromCurrentAlphaBehaviour(AbstractUIElement behaviour, float fadeTime, CanvasGroup canvasGroup) : base(behaviour, canvasGroup)
		{
			// Negative times clamp to 0, which selects the instant path.
			FadeTime = Mathf.Clamp(fadeTime, 0f, float.MaxValue);
			Log.ErrorIf("UI", canvasGroup == null, "Fade transitions must have a canvasGroup, value was null!");
		}

		public float FadeTime { get; private set; }

		private bool _wasBlockingRaycasts;

		public override bool IsDisablingObjects
		{
			get { return false; }
		}

		protected override void OnCancelledEnabling()
		{
			CanvasGroup.alpha = 1f;
			CanvasGroup.interactable = true;
			CanvasGroup.blocksRaycasts = WasBlockingRaycasts;
		}

		protected override void OnCancelledDisabling()
		{
			CanvasGroup.alpha = 0f;
			CanvasGroup.interactable = false;
			CanvasGroup.blocksRaycasts = false;
		}

		public IEnumerator Enabling(System.Action onComplete)
		{

			var canvasGroup = CanvasGroup;

			if (Owner.activeSelf == false)
			{
				Owner.SetActive(true);
			}

			// The instant path sets alpha and interaction flags at once, then calls onComplete
			// and the completion callback.
			if (FadeTime == 0f)
			{
				canvasGroup.alpha = 1f;
				canvasGroup.interactable = true;
				canvasGroup.blocksRaycasts = WasBlockingRaycasts;
				onComplete?.Invoke();
				((AbstractUIElement)Behaviour).OnEnabledCompleted();
				yield break;
			}
			
			// Because the fade starts from the current alpha, a partial fade finishes sooner. With
			// `FadeTime` 0.5 and frames of 0.016 s, alpha rises 0.032 per frame, so from 0.4 it
			// takes about 19 frames.
			while (canvasGroup.alpha < 1f)
			{
				// FadeTime is the duration in seconds of a full fade from 0 to 1.
				var increaseBy = Time.smoothDeltaTime / FadeTime;
				canvasGroup.alpha = canvasGroup.alpha.IncrementUntil(increaseBy, 1f);
				yield return null;
			}

			// Input is re-enabled only once the panel is fully opaque.
			canvasGroup.interactable = true;
			canvasGroup.blocksRaycasts = WasBlockingRaycasts;

			onComplete?.Invoke();
			((AbstractUIElement)Behaviour).OnEnabledCompleted();
		}

		public IEnumerator Disabling(System.Action onComplete)
		{

			var canvasGroup = CanvasGroup;

			// Even a hide activates the owner, since the hidden state keeps the object active and
			// relies on alpha and flags instead.
			if (Owner.activeSelf == false)
			{
				Owner.SetActive(true);
			}

			if (FadeTime == 0f)
			{
				canvasGroup.alpha = 0f;
				canvasGroup.interactable = false;
				canvasGroup.blocksRaycasts = false;
				onComplete?.Invoke();
				((AbstractUIElement)Behaviour).OnDisabledCompleted();
				yield break;
			}
			
			while (canvasGroup.alpha > 0f)
			{
				var decreaseBy = Time.smoothDeltaTime / FadeTime;
				canvasGroup.alpha = canvasGroup.alpha.DecrementUntil(decreaseBy, 0f);
				yield return null;
			}

			// Input is cut after the fade reaches 0. During the fade-out the previous flags stay
			// as they were.
			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = false;

			onComplete?.Invoke();
			((AbstractUIElement)Behaviour).OnDisabledCompleted();
		}
	}
}
