/*
 * Message data describing a finished goal. The goal's name, and whether its state was Complete,
 * are copied at construction, and the goal and owner are kept alongside them.
 */
using UnityEngine;
using PRIBEVAN;

namespace PRIBEVAN
{
    // Struct is more efficient as Reference isn't needed
    public struct GoalFinished: IMessagePacketData
    {
        public GoalFinished(IGoal goal, ManagedBehaviour owner)
        {
            Goal = goal;
            Owner = owner;
            GoalName = goal.Name;
            IsCompleted = goal.State == GoalState.Complete;
        }
        public IGoal Goal { get; private set;  }
        public ManagedBehaviour Owner { get; private set; }
        public string GoalName { get; private set; }
        public bool IsCompleted { get; private set; }

        public override int GetHashCode()
        {
            // Hashing uses only the goal, so two packets for the same goal hash alike.
            return Goal.GetHashCode();
        }
    }
}
