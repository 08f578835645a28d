/*
 * Base for the show and hide strategies that a panel owns. Enable and Disable move State to
 * Enabling or Disabling, stop every coroutine on the owning MonoBehaviour and call a request hook.
 * They then either run the subclass's IEnableOverTime or IDisableOverTime coroutine or finish at
 * once, and completion or CancelUIBehaviour puts State back to Inactive. Over-time support is
 * detected once in the constructor, and the canvas group's raycast blocking is captured there for
 * the panel's instant paths.
 */
using PRIBEVAN;
using UnityEngine;

namespace PRIBEVAN
{
    public abstract class AbstractUIBehaviour : PRIBEVAN.IUIBehaviour
    {
        public abstract bool IsDisablingObjects { get; }

        public GameObject Owner { get; private set; }
        public MonoBehaviour Behaviour { get; private set; }
        public CanvasGroup CanvasGroup { get; private set; }
        public UIState State { get; private set; }

        protected AbstractUIBehaviour() { }

        public AbstractUIBehaviour(MonoBehaviour behaviour)
        {
            Owner = behaviour.gameObject;
            Behaviour = behaviour;
            // The casts test the runtime subclass, so implementing IEnableOverTime or
            // IDisableOverTime is what turns on the coroutine paths.
            _enableOverTime = this as IEnableOverTime;
            _disableOverTime = this as IDisableOverTime;
            Log.ErrorIf("UI", behaviour == null, "UI Behaviour must have a 'Owner' behaviour! Value passed to its constructor was null.");
        }

        public AbstractUIBehaviour(MonoBehaviour behaviour, CanvasGroup canvasGroup) : this(behaviour)
        {
            CanvasGroup = canvasGroup;
            Log.ErrorIf("UI", canvasGroup == null, "Canvas group was null.", behaviour);
            // _wasBlockingRaycasts stays false when no canvas group is given.
            if (canvasGroup != null)
                _wasBlockingRaycasts = canvasGroup.blocksRaycasts;
        }

        public bool WasBlockingRaycasts { get { return _wasBlockingRaycasts; } }

        bool _isEnabling;
        bool _isDisabling;

        bool _wasBlockingRaycasts = false;

        IEnableOverTime _enableOverTime;
        IDisableOverTime _disableOverTime;

        public void CancelUIBehaviour()
        {
            // Cancel hooks run only for a transition the subclass runs over time.
            // StopAllCoroutines also stops any other coroutine on the owner, such as
            // AbstractPanel's Wait.
            if (State == UIState.Inactive)
                return;
            OnCancelRequest();

            if (State == UIState.Disabling && _disableOverTime != null)
                OnCancelledDisabling();

            if (State == UIState.Enabling && _enableOverTime != null)
                OnCancelledEnabling();

            Behaviour.StopAllCoroutines();

            State = UIState.Inactive;
        }

        abstract protected void OnCancelledEnabling();
        abstract protected void OnCancelledDisabling();

        /// <summary>
        /// Enables the UI behaviour.
        /// </summary>
        public void Enable()
        {
            // A repeated Enable during enabling is ignored, but an Enable during disabling takes
            // over without calling OnCancelledDisabling.
            if (State == UIState.Enabling)
                return;

            if (!CanEnable())
                return;

            // The owner is activated because coroutines can only be started on an active
            // GameObject.
            if (!Owner.activeInHierarchy)
                Owner.SetActive(true);

            State = UIState.Enabling;

            Behaviour.StopAllCoroutines();

            OnEnableRequest();

            // Without over-time support the transition completes inside this call, so State is
            // Inactive again before Enable returns.
            if (_enableOverTime != null)
                Behaviour.StartCoroutine(_enableOverTime.Enabling(OnEnabledComplete));
            else
                OnEnabledComplete();
        }

        /// <summary>
        /// Disables the UI behaviour.
        /// </summary>
        public void Disable()
        {
            if (State == UIState.Disabling)
                return;

            if (!CanDisable())
                return;

            if (!Owner.activeInHierarchy)
                Owner.SetActive(true);

            State = UIState.Disabling;

            Behaviour.StopAllCoroutines();

            OnDisableRequest();

            if (_disableOverTime != null)
                Behaviour.StartCoroutine(_disableOverTime.Disabling(OnDisabledComplete));
            else
                OnDisabledComplete();
        }

        void OnEnabledComplete() { State = UIState.Inactive; }
        void OnDisabledComplete() { State = UIState.Inactive; }

        protected virtual bool CanEnable()
        {
            return true;
        }

        protected virtual bool CanDisable()
        {
            return true;
        }

        protected virtual void OnEnableRequest()
        {
        }

        protected virtual void OnDisableRequest()
        {
        }

        protected virtual void OnCancelRequest()
        {
        }
    }
}
