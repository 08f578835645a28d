/*
 * Fires a named game event through GameEventService.FireDelayed after _delay, with _invoker as the
 * source; when no invoker was given, the constructor logs an error and RunInternal falls back to
 * the command's parent cast to ManagedBehaviour.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class RaiseDelayedEventCommand : AbstractCommand
    {
        ManagedBehaviour _invoker;
        float _delay;
        string _eventName;

        public RaiseDelayedEventCommand(string eventName, ManagedBehaviour invoker, float delay) : base()
        {
            _eventName = eventName;
            _invoker = invoker;
            _delay = delay;
            Log.ErrorIf("Command", _invoker == null, "Event Command specified an invoker, but the value was null");
        }

        protected override void RunInternal()
        {
            if(this._invoker == null)
            {
                // Flattened FireDelayed Event
                GameEventService.FireDelayed(this._eventName, this._delay, (ManagedBehaviour)this.parent);
            }
            else
            {
                GameEventService.FireDelayed(this._eventName, this._delay, this._invoker);
            }
        }
    }
}
