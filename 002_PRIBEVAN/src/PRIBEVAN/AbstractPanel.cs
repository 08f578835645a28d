/*
 * Base for panels that show and hide through an IUIBehaviour picked once at awake from
 * _transitionType, with TargetState holding the state last requested. SetEnabled(bool) is the main
 * path: it records the target, activates the GameObject, runs OnEnabling or OnDisabling, then
 * hands over to the behaviour. If a parent keeps the object inactive, the request is saved and
 * replayed from OnEnable. SetEnabled(bool, float) defers a request through a frame-counted
 * coroutine that shares _isWaitingToFade, _elapsed and _targetFade across calls, and the instant
 * variants bypass the behaviour and set the CanvasGroup themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using PRIBEVAN;
using PRIBEVAN.Commands;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;

namespace PRIBEVAN
{
	public abstract class AbstractPanel : AbstractUIElement, IPanel
    {
        [Tooltip("How the panel activates and deactivates")]
		[SerializeField] protected UIBehaviourType _transitionType;
        [Tooltip("The speed of non-immediate transitions (in seconds)")]
		[SerializeField] protected float _transitionSpeed;
		[SerializeField] protected CanvasGroup _canvasGroup;

		List<Predicate<AbstractPanel>> _watches;

		/// <summary>
		/// Editor-only: the compiler drops calls when UNITY_EDITOR is not defined, and the list is
		/// created on first use.
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		public void AddPanelMonitor(Predicate<AbstractPanel> panelPredicate)
		{
			if (_watches == null)
				_watches = new List<Predicate<AbstractPanel>>();

			_watches.AddOrUpdate(panelPredicate);
		}

		const bool ErrorOnWatchPredicates = true;

		public float TransitionSpeed
		{
			get
			{
				// Immediate transitions report 0 whatever is serialized; for example, Immediate
				// with _transitionSpeed 0.5 gives 0, while FadeOverTime with 0.5 gives 0.5.
				return (_transitionType == UIBehaviourType.Immediate) ? 0 : _transitionSpeed; 
			}
		}

		public CanvasGroup CanvasGroup
		{
			get 
			{
				// This lazy fallback looks only on this GameObject, unlike Initialise, which also
				// searches parents.
				if (_canvasGroup == null)
				{
					Log.Error("Panel", "Canvas group was not set on panel, trying to set it now", this);
					_canvasGroup = GetComponent<CanvasGroup>();
				}
				return _canvasGroup; 
			}
		}

		protected AbstractUIBehaviour _uiBehaviour;
		public IUIBehaviour UIBehaviour { get { return _uiBehaviour; } }

		public GameObject Owner { get { return gameObject; } }
		public MonoBehaviour Behaviour { get { return this; } }

		public bool TargetState { get; private set; }

		bool _savedValue;
		bool _changeStateOnEnable;

		bool _hasWoken;

		protected override void OnAwake()
		{
			// Initialise runs first so the behaviour constructors below receive the resolved
			// canvas group; an unhandled transition type is logged and leaves _uiBehaviour null.
			Initialise();

			switch (_transitionType)
			{
				case UIBehaviourType.Immediate:
					_uiBehaviour = new ToggleUIBehaviour(this, _canvasGroup);
					break;
				case UIBehaviourType.FadeOverTime:
					_uiBehaviour = new FadeOffUIBehaviour(this, _transitionSpeed, _canvasGroup);
					break;
				case UIBehaviourType.Hide:
					_uiBehaviour = new HideUIBehaviour(this, _transitionSpeed, _canvasGroup);
					break;
				case UIBehaviourType.FadeInstantBlock:
					_uiBehaviour = new HideInstantBlockUIBehaviour(this, _transitionSpeed, _canvasGroup);
					break;
				default:
					Log.Error("UI", "Transition is not implemented '" + _transitionType + "'");
					break;
			}

			// TargetState starts from whether the object is active in the hierarchy when awake
			// runs.
			TargetState = gameObject.activeInHierarchy;

			_hasWoken = true;
		}

        private void OnEnable()
        {
            // Deactivation stops the wait coroutine, so its flag is cleared for later requests.
            _isWaitingToFade = false;

            // Replays a request that SetEnabled saved because the object could not become active
            // at the time.
            if (_changeStateOnEnable)
            {
                _changeStateOnEnable = false;
                SetEnabled(_savedValue);
            }
        }

		protected virtual void Initialise()
		{
			if (_canvasGroup == null)
				_canvasGroup = GetComponent<CanvasGroup>();

			if (_canvasGroup == null)
				_canvasGroup = GetComponentInParent<CanvasGroup>();
		}

		protected override void OnReset()
		{
			Initialise();
		}

		public void ToggleEnabled()
		{
			SetEnabled(!TargetState);
		}

        public void SetEnabled(bool value, float afterTime)
        {
            if (afterTime < 0f)
                afterTime = 0;
            
            if (afterTime == 0f)
            {
                if(value)
                    Enable();
                else
                    Disable();
                return;
            }

            // Only the first delayed request starts a Wait. The callback reads _targetFade when
            // the wait expires, so the latest requested value wins.
            if(!_isWaitingToFade)
            {
                _targetFade = value;

                StartCoroutine(Wait(afterTime, () =>
                {
                    SetEnabled(_targetFade, 0f);
                }));
                return;
            }

            // A request during the wait restarts the count but keeps the first duration. For
            // example, SetEnabled(true, 2) followed one second later by SetEnabled(false, 5)
            // disables the panel about 2 s after the second call, 3 s after the first.
            _elapsed = 0;
            _targetFade = value;
        }

        float _elapsed;
        bool _isWaitingToFade = false;
        bool _targetFade;
        /// <summary>
        /// Counts scaled Time.deltaTime each frame, so a time scale of 0 stalls the wait; clearing
        /// _isWaitingToFade from outside ends it without running the callback.
        /// </summary>
        private IEnumerator Wait(float durationExpires, Action callback = null)
        {
            _isWaitingToFade = true;

            _elapsed = 0f;

            while (_elapsed < durationExpires)
            {
                if (!_isWaitingToFade)
                    yield break;

                _elapsed += Time.deltaTime;

                yield return null;
            }

            _isWaitingToFade = false;

            if(callback != null)
                callback();
        }

		// Sets the state of the panel to either enabled or not, and processes it correctly
		public virtual void SetEnabled(bool value)
		{
            // Cancels every pending Invoke on this component, including AbstractNamedPanel's
            // delayed start-disabled hide.
            if(IsInvoking())
                CancelInvoke();

            if (TargetState == value)
            {
                // Drops a saved replay that asks for the opposite state. SetEnabled(true) under an
                // inactive parent saves true and resets TargetState to false, so a following
                // SetEnabled(false) lands here and cancels it.
                if (_changeStateOnEnable && _savedValue != value)
                {
                    _changeStateOnEnable = false;
                }

                return;
            }

            TargetState = value;

            if (!gameObject.activeInHierarchy)
                gameObject.SetActive(true);

            // If the object is still inactive, a parent is inactive; TargetState is reverted so
            // the replay from OnEnable passes the equality check above.
            if (!gameObject.activeInHierarchy)
            {
                _changeStateOnEnable = true;
                _savedValue = value;
                TargetState = !value;
                return;
            }
            
            // The subclass hook runs before the behaviour starts the transition.
            if (TargetState)
            {
                OnEnabling();
				_uiBehaviour.Enable();
            }
            else
            {
                OnDisabling();
				_uiBehaviour.Disable();
            }
		}

        /// <summary>
        /// Enables transition behaviour. This is the equivalent of calling SetEnabled(true).
        /// </summary>
        public void Enable() { SetEnabled(true); }
        /// <summary>
        /// Skips the behaviour and OnEnabling. State, alpha and interactability are set directly,
        /// raycast blocking is restored to what the behaviour captured at construction, and then
        /// OnEnabledCompleted reaches OnEnabled.
        /// </summary>
        public void EnableInstant()
        {
            TargetState = true;

            gameObject.SetActive(true);

			CanvasGroup.interactable = true;
			CanvasGroup.alpha = 1;
			CanvasGroup.blocksRaycasts = _uiBehaviour.WasBlockingRaycasts;

			OnEnabledCompleted();
        }

        /// <summary>
        /// Disables the panel instantly, without running its transition behaviour.
        /// </summary>
        protected virtual void DisableInstantInternal(bool invokeChange = true)
        {
            TargetState = false;

            // TargetState is cleared even when this returns early because the object itself is
            // already inactive; a self-active object under an inactive parent is still processed.
            if (!gameObject.activeInHierarchy && !gameObject.activeSelf)
                return;

            // Deactivating the GameObject also stops this component's coroutines, including a
            // pending Wait.
            gameObject.SetActive(false);

			CanvasGroup.interactable = false;
			CanvasGroup.alpha = 0;
			CanvasGroup.blocksRaycasts = _uiBehaviour.WasBlockingRaycasts;

            if (invokeChange)
                OnDisabledCompleted();
        }

        public void DisableInstant()
        {
            DisableInstantInternal();
        }

		public virtual void Disable()
		{
			// Skips objects that are already inactive themselves.
			if (!gameObject.activeInHierarchy && !gameObject.activeSelf)
				return;
			
			SetEnabled(false);
		}

		/// <summary>
		/// When the transition is running, this will return true. This will return false if the target state is the same as the gameObject.
		/// </summary>
		public bool IsChangingEnabledState() { return !(TargetState == Owner.activeInHierarchy); }

        protected override void OnEnabled()
        {
            base.OnEnabled();
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();
            // Every completed disable resets TargetState and cancels any running behaviour
            // transition.
            TargetState = false;

            CancelUIBehaviour();
        }

        protected virtual void OnEnabling()
        {
        }

        protected virtual void OnDisabling()
        {
        }

        public override void OnEnabledCompleted() { OnEnabled(); }
        public override void OnDisabledCompleted() { OnDisabled(); }

        public void CancelUIBehaviour()
        {
	        if (_uiBehaviour != null)
		        _uiBehaviour.CancelUIBehaviour();
	        else
	        {

	        }
        }
    }
}
