using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN.Events
{
    /// <summary>
    /// A message that determines when the Game is loaded.
    /// This is a global message, that is specifically handled on 
    /// handlers that implement IGameLoaded.
    /// Messages for Game Events, are NOT return until the game is fully loaded.
    /// </summary>
    public class GameLoaded : BaseMessageDispatcher
    {
        /// <summary>
        /// One static delegate is shared, so dispatching creates no new delegate per call.
        /// </summary>
        static readonly ExecuteEvents.EventFunction< IGameLoaded> sMessageHandlerFunction = delegate(IGameLoaded handler, BaseEventData data)
        {
            handler.GameLoaded();
        };

        protected override void DispatchInternal(GameObject target, MessageData eventData, params object[] args)
        {
            // Only components on the target that implement IGameLoaded receive the call; the
            // arguments are ignored.
            ExecuteEvents.Execute(target, eventData, sMessageHandlerFunction);
        }
    }
}
