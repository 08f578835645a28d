/*
 * Stops a music event by name through the current AudioManager.Controller, with no Fabric check.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class StopMusicCommand : AbstractCommand
    {
        private string _audioEvent = null;
        public StopMusicCommand(string audioName) : base()
        {
            _audioEvent = audioName;
        }

        protected override void RunInternal()
        {
            Audio.AudioManager.Controller.StopMusicEvent(_audioEvent);
        }
    }
}
