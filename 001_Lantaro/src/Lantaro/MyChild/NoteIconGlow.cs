using System;
using System.Collections;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class NoteIconGlow : ManagedBehaviour {

		[SerializeField] private CanvasGroup _canvasGroup;
		[SerializeField] private bool _isTransitioning = false;
		Action _callback;
		Coroutine _pulseCoroutine;

		protected override void OnRegister()
		{
			base.OnRegister();
			Game.Register(this);
		}
		protected override void OnReset()
		{
			if (_canvasGroup == null)
			{
				_canvasGroup = GetComponent<CanvasGroup>();
			}
		}

		/// <summary>
		/// A new pulse replaces a running one, dropping its callback so the old peak never fires.
		/// </summary>
		public void PulseGlow(Action onMaxGlow)
        {
			//Already doing a pulse effect
			if(_isTransitioning)
            {
				if (_pulseCoroutine != null)
					GameManager.Instance.StopCoroutine(_pulseCoroutine);
				_isTransitioning = false;
				_callback = null;
            }
			
			//Set callback for when glow reaches peak (display response)
			_callback = onMaxGlow;
			// Runs on the GameManager so the pulse survives this object being disabled.
			_pulseCoroutine = GameManager.Instance.StartCoroutine(PulseEffect());
        }

		/// <summary>
		/// Effect for glowing from being invisible to max glow and back to invisible
		/// </summary>
		IEnumerator PulseEffect()
        {
			_isTransitioning = true;
			// Blocks clicks behind the glow while it is visible.
			_canvasGroup.blocksRaycasts = true;
			// Each half takes 0.85 s, so a full pulse lasts 1.7 s with the callback at 0.85 s.
			yield return _canvasGroup.FadeTo(1, .85f);
			if (_callback != null)
				_callback();

			yield return _canvasGroup.FadeTo(0, .85f);
			_canvasGroup.blocksRaycasts = false;
		}
    }
}
