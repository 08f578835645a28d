/*
 * Goal handler that registers itself with Game as a GoalStack and drops each command from its
 * Command list once that command completes. It also implements IGoal, exposing State and Category.
 */
using UnityEngine;

using PRIBEVAN.Storage;
using PRIBEVAN.Commands;
using PRIBEVAN.Events;

namespace PRIBEVAN
{
    /// <summary>
    /// A GoalHandler that processes commands 
    /// but can recognize the commands as goals as well.
    /// </summary>
    public class GoalStack : AbstractGoalHandler, IGoal
    {
        /// <summary>
        /// State and Category have protected setters, so only this class and its subclasses can
        /// change them.
        /// </summary>
        public GoalState State { get; protected set; }

        public string Category { get; protected set; }

        protected override void OnRegister()
        {
            base.OnRegister();

            Game.Register<GoalStack>(this);
        }

        protected override void OnCompleted(ICommand command)
        {
            // The completed command is found by position and removed, so the list shrinks by one
            // for each completion.
            int LIndex = Command.FindIndex(command);
            Command.RemoveAt(LIndex);
        }

        protected override void OnAdded(ICommand command)
        {
        }

        public bool IsInCategory(string category)
        {
            return false;
        }

        public void Override(IGoal byGoal)
        {
        }

        public void PreProcess()
        {
        }

        public void Process()
        {
        }

        public void PostProcess()
        {
        }

        public void Cancel()
        {
        }
    }
}
