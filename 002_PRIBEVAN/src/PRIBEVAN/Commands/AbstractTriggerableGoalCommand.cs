/*
 * Same goal contract as AbstractGoalCommand, built on the triggerable command base so it can be
 * run with a target object. Its Name is always the runtime type name, which lines up with
 * type-name lookups such as AbstractGoalHandler.FindGoal and AnimatorGoal.GoalCompleted. Complete
 * sends the GoalCompleted message through the parent handler's dispatch settings.
 */
using PRIBEVAN.Storage;
using System;
using UnityEngine;
namespace PRIBEVAN.Commands
{
    public abstract class AbstractTriggerableGoalCommand : AbstractTriggerableCommand, IGoal
    {
        protected abstract override void RunInternal();

        public AbstractTriggerableGoalCommand(GameObject target)
            : base(target)
        {

        }

        /// <summary>
        /// Assignments are ignored, so two goals of the same class report the same name.
        /// </summary>
        public string Name
        {
            get
            {
                return GetType().Name;
            }
            set
            {
                
            }
        }

        public virtual string Category
        {
            get;
            set;
        }

        public GoalState State
        {
            get { throw new System.NotImplementedException(); }
        }

        public bool IsInCategory(string category)
        {
            return Category.EqualsInvariant(category);
        }

        public virtual void PreProcess()
        {

        }

        public virtual void Process()
        {

        }

        public virtual void PostProcess()
        {

        }

        /// <summary>
        /// A null parent is logged before the interface check, which then logs again and returns.
        /// </summary>
        public void Complete()
        {
            Log.ErrorIf("Goal", parent == null, "Parent is null for goal " + Name);
            IGoalCommandHandler parentGoalHandler = parent as IGoalCommandHandler;
            if (parentGoalHandler == null)
            {
                Log.Error("Goal", "Goal cannot send its 'Complete' message without the parent's Command Handling, please implement IGoalCommandHandler upon the goal's parent");
                return;
            }

            Component component = (Component)parentGoalHandler;
            component.DispatchTargetted<GoalCompleted>(parentGoalHandler.ChildDispatchMode, parentGoalHandler.ChildDispatchTargetting, Name);
        }

        public virtual void Override(IGoal byGoal)
        {
            throw new System.NotImplementedException();
        }

        public virtual void Cancel()
        {
            throw new System.NotImplementedException();
        }

        public virtual void Paused()
        {
            throw new System.NotImplementedException();
        }

        public virtual void Resumed()
        {
            throw new System.NotImplementedException();
        }
    }
}
