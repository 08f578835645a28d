/*
 * Fades in an audio event through the Fabric audio controller when the AudioManager has one;
 * otherwise it plays the event through AudioManager.Controller instead of fading it.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class FadeInAudioCommand : AbstractCommand
    {
        private string _audioEvent = null;
        public FadeInAudioCommand(string audioName) : base()
        {
            _audioEvent = audioName;
        }

        protected override void RunInternal()
        {
            var controller = Audio.AudioManager.GetController<Fabric.FabricAudioController>();
            if(controller != null)
            {
                controller.FadeInAudioEvent(_audioEvent);
            }
            else
            {
                Audio.AudioManager.Controller.PlayAudioEvent(_audioEvent, true); // Failsafe, shouldn't reach otherwise
            }
        }
    }
}
