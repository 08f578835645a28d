using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// Used by Triggers to provide rough modularity to what can happen when the Trigger does something.
    /// For instance, a Particle generator, or an Sound Emmitter
    /// </summary>
    public class GoalCompletedHandler : AbstractHandler, IGoalCompleted, IGoalCompletedWithTarget
    {
        [Space]

        [Goal(AllowNull = true)]
        [SerializeField]
        [MenuMethod("Refresh")]
        private string _goalName;

        public Action<string> OnGoalCompletedMessage;

        public Action<string, GameObject> OnGoalCompletedMessageWithTarget;

        /// <summary>
        /// Other goal names are ignored; commands run before the listeners.
        /// </summary>
        public void GoalCompleted(string goalName)
        {
            if (!goalName.EqualsInvariant(_goalName))
            {
                return;
            }

            Run();

            if (OnGoalCompletedMessage != null)
            {
                OnGoalCompletedMessage(goalName);
            }
        }

        /// <summary>
        /// Passes the target on to the commands that run.
        /// </summary>
        public void GoalCompletedWithTarget(string goalName, GameObject target)
        {
            if (!goalName.EqualsInvariant(_goalName))
            {
                return;
            }

            Run(target);

            if (OnGoalCompletedMessageWithTarget != null)
            {
                OnGoalCompletedMessageWithTarget(goalName, target);
            }
        }
    }
}
