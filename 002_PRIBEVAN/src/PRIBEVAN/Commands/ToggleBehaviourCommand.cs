/*
 * Flips the enabled flag of one Behaviour on each run, so two runs leave it as it was.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class ToggleBehaviourCommand : AbstractCommand
    {
        private Behaviour _behaviour;

        public ToggleBehaviourCommand(Behaviour target) : base()
        {
            _behaviour = target;
        }

        protected override void RunInternal()
        {
            _behaviour.enabled = !_behaviour.enabled;
        }
    }
}
