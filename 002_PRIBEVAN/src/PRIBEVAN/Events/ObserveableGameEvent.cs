using UnityEngine;
using UnityEngine.Events;

using Newtonsoft.Json;

using PRIBEVAN;

namespace PRIBEVAN.Events
{
    /// <summary>
    /// An Event which can have other event(s) as an "Observer"
    /// Useful for creating customised Events for other systems. i.e. as in Unity's UI systems  
    /// </summary>
    public abstract partial class ObserveableGameEvent<TGameEventTypeInterface> : GameEvent, IObserveableGameEvent<TGameEventTypeInterface> where TGameEventTypeInterface : class, IObserveableGameEvent<TGameEventTypeInterface>
    {
        [JsonIgnore]
        UnityEvent _onFire;

        [JsonIgnore]
        GameEventFiredNamed _onFireNamed;

        [JsonIgnore]
        GameEventFiredTyped _onFireTyped;

        public ObserveableGameEvent()
        {
            // Checked at construction: the type argument must be an interface other than
            // IObserveableGameEvent itself. A failure is only logged; construction continues.
            Log.ErrorIf("Event", typeof(TGameEventTypeInterface) == typeof(IObserveableGameEvent), "Type must be an interface derived from '" + typeof(IObserveableGameEvent) + "'");
            Log.ErrorIf("Event", !typeof(TGameEventTypeInterface).IsInterface, "Type must be an interface derived from '" + typeof(IObserveableGameEvent) + "'");
 
            // Listener lists are JsonIgnore, so they stay out of serialized data. They are created
            // here, so they are never null after construction.
            _onFire = new UnityEvent();
            _onFireNamed = new GameEventFiredNamed();
            _onFireTyped = new GameEventFiredTyped();
        }

        internal override void OnPreFire()
        {
            base.OnPreFire();
        }

        internal override void OnPostFire()
        {
            base.OnPostFire();
            // Observers run after the base post-fire step, so they see the event's post-fire
            // state.
            NotifyObservers();
        }

        /// <summary>
        /// Order is plain, then named, then typed. The typed call passes null if this instance does
        /// not implement TGameEventTypeInterface.
        /// </summary>
        protected virtual void NotifyObservers()
        {
            _onFire.Invoke();
            _onFireNamed.Invoke(Name);
            _onFireTyped.Invoke(this as TGameEventTypeInterface);
        }

        /// <summary>
        /// Each overload feeds its own list, so a listener must be removed through the overload of
        /// the same signature.
        /// </summary>
        public void AddListener(UnityAction onFireObserver) // Function to subscribe to the event
        {
            _onFire.AddListener(onFireObserver);
        }

        public void RemoveListener(UnityAction onFireObserver) // Function to unsubscribe to the event
        {
            _onFire.RemoveListener(onFireObserver);
        }

        public void AddListener(UnityAction<string> onFireObserver) // Function to subscribe to the event
        {
            _onFireNamed.AddListener(onFireObserver);
        }

        public void RemoveListener(UnityAction<string> onFireObserver) // Function to unsubscribe to the event
        {
            _onFireNamed.RemoveListener(onFireObserver);
        }

        public void AddListener(UnityAction<TGameEventTypeInterface> onFireObserver) // Function to subscribe to the event
        {
            _onFireTyped.AddListener(onFireObserver);
        }

        public void RemoveListener(UnityAction<TGameEventTypeInterface> onFireObserver) // Function to unsubscribe to the event
        {
            _onFireTyped.RemoveListener(onFireObserver);
        }

        public virtual void RemoveAllListeners()
        {
            _onFire.RemoveAllListeners();
            _onFireNamed.RemoveAllListeners();
            _onFireTyped.RemoveAllListeners();
        }

        /// <summary>
        /// The compiler drops calls to this method unless UNITY_EDITOR is defined.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        void ErrorInEditor()
        {
            Log.ErrorIf("Event", !typeof(TGameEventTypeInterface).IsInterface, "Type must be an interface derived from '" + typeof(IObserveableGameEvent) + "'");
            Log.ErrorIf("Event", _onFireTyped == null, "On fire is null");
        }
    }
}
