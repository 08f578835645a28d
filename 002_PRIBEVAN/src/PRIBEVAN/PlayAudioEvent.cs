/*
 * A game event that plays a named audio event through the AudioManager controller, with PlayMode
 * choosing where it plays. OnInitialise replaces an empty AudioEvent with Undefined and maps the
 * play mode onto the event's Targetting. InvokeInternal then sends the play call to the global
 * path, the invoking behaviour, the target or the player object. Observers registered through the
 * observable base class are notified after the event fires.
 */
using UnityEngine;
using PRIBEVAN;
using PRIBEVAN.Events;
using Audio;

namespace PRIBEVAN
{
    public class PlayAudioEvent : ObserveableGameEvent<IAudioEvent>, IAudioEvent
    {
        public PlayAudioEvent()
            : base()
        {
        }

        public string AudioEvent { get; set; }

        public AudioPlayMode PlayMode { get; set; }

        protected override void OnInitialise() 
        {
            base.OnInitialise();

            if (string.IsNullOrEmpty(AudioEvent))
            {
                AudioEvent = Undefined;
            }

            // Player mode, and any mode not listed here, leaves Targetting unchanged.
            if (PlayMode == AudioPlayMode.OnInvoker)
            {
                Targetting = InvocationTarget.Invoker;
            }
            else if (PlayMode == AudioPlayMode.OnTarget)
            {
                Targetting = InvocationTarget.Target;
            }
            else if (PlayMode == AudioPlayMode.Global)
            {
                Targetting = InvocationTarget.Camera;          
            }
        }

		protected override bool InvokeInternal()
        {
            if (string.IsNullOrEmpty(AudioEvent))
            {
                Log.Error("Events", "AudioEvent '" + AudioEvent + "' was not specified.");
                return false;
            }

            if (PlayMode == AudioPlayMode.Global)
            {
                AudioManager.Controller.PlayAudioEvent(AudioEvent, true);
            }
            else if (PlayMode == AudioPlayMode.OnInvoker)
            {
                AudioManager.Controller.PlayAudioEventOnObject(AudioEvent, InvokingBehaviour.gameObject);
            }
            else if (PlayMode == AudioPlayMode.OnTarget) 
            {
                AudioManager.Controller.PlayAudioEventOnObject(AudioEvent, Target.gameObject);   
            }
            else if (PlayMode == AudioPlayMode.Player)
            {
                // Player mode plays on Game.PlayerObject instead of on the invoker or the target.
                AudioManager.Controller.PlayAudioEventOnObject(AudioEvent, Game.PlayerObject);   
            }
            else
            {
                // After logging, this case falls through to the true return below.
                Log.Error("Events", "Audio Event '" + AudioEvent + "' did not implement the playmode: " + PlayMode);
            }
                      
            return true;
        }
    }
}
