/*
 * Base for commands built in code that act as goals. A subclass does its work in RunInternal and
 * calls Complete when done. Complete needs the parent to implement IGoalCommandHandler, and sends
 * a GoalCompleted message carrying this goal's Name, using the dispatch mode and targeting the
 * parent specifies.
 */
using PRIBEVAN.Storage;
using System;
using UnityEngine;
namespace PRIBEVAN.Commands
{
    public abstract class AbstractGoalCommand : AbstractCommand, IGoal
    {
        protected abstract override void RunInternal();

        public AbstractGoalCommand(GameObject target = null)
            : base(target)
        {

        }

        /// <summary>
        /// Sent with the completion message; when it has never been set, it is null.
        /// </summary>
        public string Name
        {
            get;
            set;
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
        /// A parent that is missing or is not an IGoalCommandHandler is logged, and the message is
        /// dropped. The handler is cast to Component to reach DispatchTargetted, so it has to be a
        /// Component.
        /// </summary>
        public void Complete()
        {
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
