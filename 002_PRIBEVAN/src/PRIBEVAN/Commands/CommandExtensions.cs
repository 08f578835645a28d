/*
 * Helpers for commands: IsGoal tests whether a command also implements IGoal, and Complete reports
 * a finished goal to the handler that owns it by dispatching GoalCompleted.
 */
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public static class CommandExtensions
    {
        public static bool IsGoal(this ICommand command)
        {
            return command is IGoal;
        }

        public static void Complete(this IGoal goal, IGoalCommandHandler parent)
        {
            var component = parent as Component;
            if (parent == null)
            {
                Log.Error("Goal", "Goal had no parent handler to communicate to! A goal command must always be underneath the handler that owns it", component);
                return;
            }
            
            // A goal that is its own handler would receive its own completion message, so this
            // case is logged and stopped here.
            if(ReferenceEquals(parent, goal))
            {
                Log.Error("Goal", "Parent goal handler was self - this would cause recursion!", component);
                return;
            }
            
            // The goal's Name is the only payload of the GoalCompleted message, sent with the
            // parent's child dispatch mode and targeting.
            component.DispatchTargetted<GoalCompleted>(parent.ChildDispatchMode, parent.ChildDispatchTargetting, goal.Name);
        }
    }
}
