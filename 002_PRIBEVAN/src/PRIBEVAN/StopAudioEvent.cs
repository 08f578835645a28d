/*
 * A game event that stops a named audio event through the AudioManager controller. OnInitialise
 * replaces an empty name with Undefined. InvokeInternal logs and returns false if the name is
 * still empty, and otherwise stops it.
 */
using UnityEngine;
using PRIBEVAN;
using PRIBEVAN.Events;
using Audio;

namespace PRIBEVAN
{
    public class StopAudioEvent : ObserveableGameEvent<IAudioEvent>, IAudioEvent
    {
        public StopAudioEvent()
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
        }

		protected override bool InvokeInternal()
        {
            if (string.IsNullOrEmpty(AudioEvent))
            {
                Log.Error("Events", "AudioEvent '" + AudioEvent + "' was not specified.");
                return false;
            }

            // PlayMode is not consulted here; stopping is by name only.
            AudioManager.Controller.StopAudioEvent(AudioEvent);

            return true;
        }
    }
}
