/*
 * Command handler exposing game event commands for one serialized event name: fire now, fire after
 * _delay, or fire after a coroutine command finishes. The event is raised with _otherBehaviour as
 * invoker when it is set, otherwise with this handler, and no event commands exist while the name
 * is empty.
 */
using System.Collections.Generic;

using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class EventCommand : AbstractCommandHandler
    {
        [Header("Command Params")]
        [MenuMethod("ClearEvent")]
        [MenuMethod("Refresh")]
        [GameEvent(AllowNull = true)]
        [Tooltip("The event raised by the 'FireEvent' Command")]
        [SerializeField]
        private string _event;

        [Tooltip("The delay until the event is fired")]
        [SerializeField]
        private float _delay = 0;

        [Tooltip("The unity component used by the 'FireEvent' Command")]
        [SerializeField]
        private Behaviour _otherBehaviour;

        [SerializeField]
        private CoroutineBehaviour _coroutineBehaviour;

        /// <summary>
        /// ClearEvent is referenced by name from the MenuMethod attribute on _event.
        /// </summary>
        private void ClearEvent()
        {
            this._event = null;
        }

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            var LCommands = base.CreateCommandList();
            var LEventBehaviour = _otherBehaviour != null ? _otherBehaviour : this;

            // If _otherBehaviour is set but is not a ManagedBehaviour, the cast gives null and no
            // event commands are added; it does not fall back to this handler.
            var LManagedBehaviour = LEventBehaviour as ManagedBehaviour;
            if (!string.IsNullOrEmpty(this._event) && LManagedBehaviour != null)
            {
                LCommands.Add("Event/FireEvent", new RaiseEventCommand(this._event, LManagedBehaviour));
                LCommands.Add("Event/FireDelayed", new RaiseDelayedEventCommand(this._event, LManagedBehaviour, this._delay));
                LCommands.Add("Event/FireAfterCoroutine", new RaiseEventCoroutine(this._event, LManagedBehaviour, _coroutineBehaviour));
            }

            return LCommands;
        }
    }
}
