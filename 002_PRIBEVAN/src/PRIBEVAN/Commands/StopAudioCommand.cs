/*
 * Stops an audio event by name through the current AudioManager.Controller, with no fade and no
 * Fabric check.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class StopAudioCommand : AbstractCommand
    {
        private string _audioEvent = null;
        public StopAudioCommand(string audioName) : base()
        {
            _audioEvent = audioName;
        }

        protected override void RunInternal()
        {
            Audio.AudioManager.Controller.StopAudioEvent(_audioEvent);
        }
    }
}
