/*
 * A game event that flips the enabled flag of its Target behaviour each time it is invoked.
 */
using UnityEngine;
using PRIBEVAN;
using PRIBEVAN.Events;

namespace PRIBEVAN
{
    public class ToggleBehaviourEvent : GameEvent 
    {
        public ToggleBehaviourEvent()
        {
        }

        protected override void OnInitialise() 
        {
        }

        protected override bool InvokeInternal()
        {
            if (Target != null)
            {
	            Target.enabled = !Target.enabled;
            }
            else 
            {
                // A missing target is logged, but the invoke still returns true.
                Log.Error("Events", "Target was null! " + Name);
            }

            return true;
        }
    }
}
