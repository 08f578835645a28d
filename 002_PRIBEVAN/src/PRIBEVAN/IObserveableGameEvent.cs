using UnityEngine.Events;

namespace PRIBEVAN
{
    /// <summary>
    /// A default representation of <see cref="IObserveableGameEvent{TObserveableGameEvent}"/> using its own
    /// type as the underlying type for any events.
    /// </summary>
    public interface IObserveableGameEvent : IGameEvent
    {
        /// <summary>
        /// Listener that takes no arguments.
        /// </summary>
        void AddListener( UnityAction onFireObserver );
        /// <summary>
        /// Removes a listener that takes no arguments.
        /// </summary>
        void RemoveListener( UnityAction onFireObserver );
        /// <summary>
        /// Listener that is handed a string.
        /// </summary>
        void AddListener( UnityAction<string> onFireObserver );
        /// <summary>
        /// Removes a listener that is handed a string.
        /// </summary>
        void RemoveListener( UnityAction<string> onFireObserver );
        /// <summary>
        /// Removes every listener, of any signature.
        /// </summary>
        void RemoveAllListeners();
    }

    /// <summary>
    /// Any event class which can be listened to as a <see cref="GameEventService"/> occurs.
    /// </summary>
    public interface IObserveableGameEvent<TObserveableGameEvent> : IObserveableGameEvent
        where TObserveableGameEvent : IObserveableGameEvent
    {
        /// <summary>
        /// Listener that is handed the event itself, as its concrete type.
        /// </summary>
        void AddListener( UnityAction<TObserveableGameEvent> onFireObserver );
        /// <summary>
        /// Removes a typed listener.
        /// </summary>
        void RemoveListener( UnityAction<TObserveableGameEvent> onFireObserver );
    }
}
