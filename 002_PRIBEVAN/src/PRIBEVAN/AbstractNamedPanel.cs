/*
 * Panel with a scene-unique serialized name that registers itself with Game by type and by name.
 * It raises inspector UnityEvents when a transition starts (the -ing hooks called from SetEnabled)
 * and when it finishes (OnEnabled/OnDisabled). It can also hide itself shortly after the game
 * loads.
 */
namespace PRIBEVAN
{
    using UnityEngine;
    using UnityEngine.Events;

    public abstract class AbstractNamedPanel : AbstractPanel, Storage.INamed
    {
        [UniquelyNamed(typeof(AbstractNamedPanel), true, UniquelyNamedType.Scene)]
        [SerializeField]
        protected string _name;

        [SerializeField]
        private bool _startDisabled;

        public UnityEvent OnEnabledCallback;

        [Tooltip("Executes when panel starts to fade in")]
        public UnityEvent OnEnablingCallback;

        public UnityEvent OnDisabledCallback;

        [Tooltip("Executes when panel starts to fade out")]
        public UnityEvent OnDisablingCallback;

        public string Name
        {
            get { return _name; }
            // The name can only come from the serialized field; any assignment throws.
            set { throw new System.InvalidOperationException("Cant rename panel name through code"); }
        }

        protected override void OnEnabled()
        {
            OnEnabledCallback.Invoke();
            base.OnEnabled();
        }

        protected override void OnDisabled()
        {
            OnDisabledCallback.Invoke();
            base.OnDisabled();
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
            Game.RegisterByName(this);
        }

        protected override void OnEnabling()
        {
            base.OnEnabling();

            if (OnEnablingCallback != null)
                OnEnablingCallback.Invoke();
        }

        protected override void OnDisabling()
        {
            base.OnDisabling();

            if (OnDisablingCallback != null)
                OnDisablingCallback.Invoke();
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            // The hide is delayed 0.1 s through Invoke by method name. AbstractPanel.SetEnabled
            // cancels pending invokes, so any show or hide request inside that window cancels it.
            if (_startDisabled)
                Invoke("DisableWithoutInvoke", 0.1f);
        }

        private void DisableWithoutInvoke()
        {
            // Passing false skips OnDisabledCompleted, so OnDisabledCallback does not fire for
            // this startup hide.
            DisableInstantInternal(false);
        }
    }
}
