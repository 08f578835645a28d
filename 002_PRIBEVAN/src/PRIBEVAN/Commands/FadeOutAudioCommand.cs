/*
 * Fades out an audio event through the Fabric controller when AudioManager has one, and otherwise
 * stops the event outright through AudioManager.Controller.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class FadeOutAudioCommand : AbstractCommand
    {
        private string _audioEvent = null;
        public FadeOutAudioCommand(string audioName) : base()
        {
            _audioEvent = audioName;
        }

        protected override void RunInternal()
        {
            var controller = Audio.AudioManager.GetController<Fabric.FabricAudioController>();
            if(controller != null)
            {
                controller.FadeOutAudioEvent(_audioEvent);
            }
            else
            {
                Audio.AudioManager.Controller.StopAudioEvent(_audioEvent);
            }
        }
    }
}
