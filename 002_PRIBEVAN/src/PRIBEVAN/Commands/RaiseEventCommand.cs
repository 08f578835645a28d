/*
 * Fires a named game event at once through GameEventService with _invoker as source or, when it is
 * null, the parent cast to ManagedBehaviour; a null invoker is also logged as an error at
 * construction. The fields are protected so RaiseEventCoroutine can fire the same event later.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class RaiseEventCommand : AbstractCommand
    {
        protected ManagedBehaviour _invoker;
        protected string _eventName;

        public RaiseEventCommand(string eventName, ManagedBehaviour invoker) : base()
        {
            _invoker = invoker;
            _eventName = eventName;
            Log.ErrorIf("Command", _invoker == null, "Event Command specified an invoker, but the value was null");
        }

        protected override void RunInternal()
        {
            if (_invoker == null)
            {
                // Flattened Fire Event
                GameEventService.Fire(this._eventName, (ManagedBehaviour)this.parent);
            }
            else
            {
                GameEventService.Fire(this._eventName, _invoker);
            }
        }
    }
}
