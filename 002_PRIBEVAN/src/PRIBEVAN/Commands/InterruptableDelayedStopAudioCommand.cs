/*
 * Asks the Fabric controller to stop an audio event after _delay; without a Fabric controller it
 * stops the event at once through AudioManager.Controller, so the delay is not applied.
 */
using UnityEngine;
using Audio;

namespace PRIBEVAN.Commands
{
    public class InterruptableDelayedStopAudioCommand : AbstractCommand
    {
        private string _audioEvent = null;
        private float _delay = 0f;
        public InterruptableDelayedStopAudioCommand(string audioName, float delay) : base()
        {
            _audioEvent = audioName;
            _delay = delay;
        }

        protected override void RunInternal()
        {
            var controller = AudioManager.GetController<Fabric.FabricAudioController>();
            if(controller != null)
            {
                controller.InterruptableDelayedStopAudioEvent(_audioEvent, _delay);
            }
            else
            {
                AudioManager.Controller.StopAudioEvent(_audioEvent); // Failsafe, should not reach otherwise
            }
        }
    }
}
