/*
 * Lifecycle states reported by IGoal.State, with Inactive as the zero default.
 */
namespace PRIBEVAN
{
    public enum GoalState
    {
        Inactive,
        Running,
        Paused,
        Complete,
        Failed
    }
}
