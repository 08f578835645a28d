using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace PRIBEVAN
{
    /// <summary>
    /// Used by Triggers to provide rough modularity to what can happen when the Trigger does something.
    /// </summary>
    public class EventFiredHandler : AbstractHandler, IEventFired
    {
        [Space]

        [GameEvent(AllowNull = true)]
        [SerializeField]
        [MenuMethod("Refresh")]
        private string _eventName;

        public Action<string> OnEventFiredMessage;

        public string GetEventName()
        {
            return _eventName;
        }

        /// <summary>
        /// Event names are compared with EqualsInvariant; events with other names are ignored.
        /// </summary>
        public void EventFired(string eventName)
        {
            if (!eventName.EqualsInvariant(_eventName))
            {
                return;
            }

            // Commands run before the listeners are notified.
            Run();

            if (OnEventFiredMessage != null)
            {
                OnEventFiredMessage(eventName);
            }
        }
    }
}
