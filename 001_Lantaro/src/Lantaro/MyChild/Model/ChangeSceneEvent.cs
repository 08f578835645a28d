/*
 * Broadcasts a ChangedScreen message carrying a scene name from the invoking behaviour's
 * GameObject. An empty name becomes the placeholder "Undefined" during initialisation. CanInvoke
 * logs an error and refuses to run when GameEvent.IsNullOrUndefined reports the name as unset.
 */
using Model;
using PRIBEVAN;
using PRIBEVAN.Events;
using PRIBEVAN.Storage;
using UnityEngine;
namespace Lantaro.MyChild.Model
{
    public class ChangeSceneEvent : ObserveableGameEvent<IChangeSceneEvent>, IChangeSceneEvent
    {

        //--------------------------------------------------------------------------
        //Properties
        //--------------------------------------------------------------------------
        public string SceneName { get; set; }

        //--------------------------------------------------------------------------
        //Methods - Protected
        //--------------------------------------------------------------------------
        protected override void OnInitialise()
        {
            base.OnInitialise();
            if (string.IsNullOrEmpty(SceneName))
            {
                // The placeholder keeps the name non-null, so the later check and the error
                // message always have a string to work with.
                SceneName = "Undefined";
            }
        }
        public override bool CanInvoke()
        {
            // The error text includes both the scene value and the event's Name, so the faulty
            // event data can be found.
            if (GameEvent.IsNullOrUndefined(SceneName))
            {
                Log.Error("Events", "ChangeSceneEvent '" + SceneName + "' was not specified in GameEvent: '" + this.Name + "'");
                return false;
            }
            return true;
        }
        protected override bool InvokeInternal()
        {
            MessengerExtensions.Broadcast<ChangedScreen>(this.InvokingBehaviour.gameObject, SceneName);
            return true;
        }
    }
}
