/*
 * Either keeps the goal order or sorts by highest priority.
 */
namespace PRIBEVAN
{
    public enum GoalSorting
    {
        None,
        HighestPriority
    }
}
