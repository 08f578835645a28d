/*
 * Turns off the enabled flag of the one Behaviour given at construction, so Unity stops calling
 * its Update and similar callbacks.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class DisableBehaviourCommand : AbstractCommand
    {
        private Behaviour _behaviour;

        public DisableBehaviourCommand(Behaviour target) : base()
        {
            _behaviour = target;
        }

        protected override void RunInternal()
        {
            _behaviour.enabled = false;
        }
    }
}
