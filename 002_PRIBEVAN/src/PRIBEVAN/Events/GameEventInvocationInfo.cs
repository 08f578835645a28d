/*
 * Queue entry for a delayed event. It keeps the event name, the remaining delay that the
 * controller counts down, and identifiers for the invoker, so the invoker is looked up again when
 * the delay ends rather than held directly.
 */
namespace PRIBEVAN.Events
{
    using PRIBEVAN.Storage;
    using UnityEngine;

    public class GameEventInvocationInfo : INamed
    {
        string _name;

        /// <summary>
        /// Decremented by the controller every frame; the entry fires and is removed once this
        /// reaches zero or below.
        /// </summary>
        internal float Delay = 0;
        internal int   InvokerID;
        internal string InvokerPersistentID;
        internal bool  IsValid;

        public GameEventInvocationInfo(GameEvent gameEvent, float delay, object invoker)
        {
            _name = gameEvent.Name;
            Delay = delay;
            IsValid = true;
            // -1 means no invoker is needed; ProcessDelayedEvents fires such an entry without
            // finding one.
            InvokerID = -1;

            // With targetting, validity needs a non-null invoker that is not IPooled, has a
            // non-empty PersistantInstanceID when IPersistant, and is IUnique for the instance ID.
            // Checks after a failure still run and record IDs, but IsValid never goes back to
            // true.
            if (gameEvent.Targetting != InvocationTarget.None)
            {
                if (invoker == null)
                {
                    Log.Error(Log.EVENTS, "Game event '" + gameEvent.Name + "' required an invoker but recieved null!");
                    IsValid = false;
                    return;
                }

                if (invoker is IPooled)
                {
                    Log.Error(Log.EVENTS, "Forbidden! Delayed event referenced a pooled object as its invoker. Pooled objects are forbidden from firing events (until we can achieve this safely), since they are not guarenteed to be valid when the delayed event is eventually executed.");
                    IsValid = false;
                }

                if (invoker is IPersistant)
                {
                    IPersistant persistant = invoker as IPersistant;

                    if (!string.IsNullOrEmpty(persistant.PersistantInstanceID)) { InvokerPersistentID = persistant.PersistantInstanceID; }
                    else
                    {
                        Log.Error(Log.EVENTS, "Delayed event CANNOT be saved between game-saves, since its invoker is null");
                        IsValid = false;
                    }
                }

                IUnique unique = invoker as IUnique;
                if (unique != null) { InvokerID = unique.GetInstanceID(); }
                else { IsValid = false; }
            }
        }

        /// <summary>
        /// The name is fixed by the constructor; the setter only logs and discards the value.
        /// </summary>
        public string Name
        {
            get => _name;
            set => Log.Error(Log.EVENTS, "Forbidden operation");
        }
    }
}
