/*
 * Calls Run each time the configured game event fires, once the game has loaded.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Events;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild.Model
{
    public class ObserableEventFiredHandler : AbstractHandler
    {
        [Space, MenuMethod("Refresh"), GameEvent(AllowNull = true), SerializeField]
        private string _eventName;

        public string GetEventName()
        {
            return this._eventName;
        }

        protected override void OnGameLoaded()
        {
            // The listener is attached at game load, so the event only triggers Run if it fires
            // after loading.
            GameEventService.AddListener(_eventName, OnEventFired);
            base.OnGameLoaded();
        }

        public void OnEventFired()
        {
            this.Run();
        }
    }

}
