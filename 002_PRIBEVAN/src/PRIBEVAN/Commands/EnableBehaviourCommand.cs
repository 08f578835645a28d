/*
 * Sets enabled to true on the Behaviour given at construction; on an already enabled Behaviour
 * this changes nothing.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class EnableBehaviourCommand : AbstractCommand
    {
        private Behaviour _behaviour;

        public EnableBehaviourCommand(Behaviour target) : base()
        {
            _behaviour = target;
        }

        protected override void RunInternal()
        {
            _behaviour.enabled = true;
        }
    }
}
