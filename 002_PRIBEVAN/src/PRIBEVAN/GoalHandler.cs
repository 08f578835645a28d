using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// The base class of the Pattern
    /// Should be used for implementing actions based on condition.
    /// </summary>
    public class GoalHandler : AbstractGoalHandler
    {
        
    }
}
