/*
 * Provides the shared goal-activity base: a command that runs a coroutine on the game manager,
 * with helpers for the proc, failed-proc, success and failure checks, and an Inspector handler
 * that holds the same lists. The command keeps the running coroutine in _startedActivity, which
 * Cancel stops and clears and which Toggle uses to choose between cancelling and starting. The
 * handler forwards Cancel and Toggle to the selected listed command when that command supports
 * them.
 */
using PRIBEVAN.Commands;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIBEVAN;
using PRIBEVAN.Events;

namespace Lantaro.MyChild.Model
{
    public abstract class AbstractGoalActivityCommand : AbstractGoalCommand, IToggleableCommand
    {
        /// <summary>
        /// Read and written only by subclasses; nothing in this class sets or clears it.
        /// </summary>
        protected bool _hasCompletedActivity = false;

        protected ManagedBehaviour _behaviour;

        [Tooltip("Optional Command to trigger on each positive action towards the goal")]
        [SerializeField]
        protected List<CommandBehaviour> ProcCommand;

        [Tooltip("Optional Command to trigger on each positive action towards the goal")]
        [GameEvent]
        [SerializeField]
        protected List<string> ProcEvent;

        [Tooltip("Optional Command to trigger on each positive action towards the goal")]
        [SerializeField]
        protected List<CommandBehaviour> FailedProcCommand;

        [Tooltip("Command that if it can be fired, will prompt the Goal to be successfull")]
        [GameEvent]
        [SerializeField]
        protected List<string> SuccessRestriction;

        [Tooltip("Command that if it can be fired, will prematurely break the goal coroutine")]
        [GameEvent]
        [SerializeField]
        protected List<string> FailureRestriction;

        [Tooltip("If false, will still notify goal, but won't interrupt activity")]
        [SerializeField]
        protected bool StopActivityOnSuccess = true;

        [Tooltip("If true, will not throw a success if it's already true on start of activity")]
        [SerializeField]
        protected bool IgnoreSuccessOnStart;

        protected Coroutine _startedActivity;

        /// <summary>
        /// The base receives null as its target; the managed behaviour is kept in _behaviour
        /// instead and is used as the sender for proc events.
        /// </summary>
        public AbstractGoalActivityCommand(ManagedBehaviour target,
            List<CommandBehaviour> procCommand,
            List<string> procEvent,
            List<CommandBehaviour> failedProcCommand,
            List<string> successRestriction,
            List<string> failureRestriction,
            bool stopActivityOnSuccess,
            bool ignoreSuccessOnStart) :
            base(null)
        {
            _behaviour = target;
            ProcCommand = procCommand;
            ProcEvent = procEvent;
            FailedProcCommand = failedProcCommand;
            SuccessRestriction = successRestriction;
            FailureRestriction = failureRestriction;
            StopActivityOnSuccess = stopActivityOnSuccess;
            IgnoreSuccessOnStart = ignoreSuccessOnStart;
        }

        protected void ExecuteProcCommands()
        {
            // Events fire before commands, and null command entries are skipped.
            foreach (string e in ProcEvent)
            {
                GameEventService.Fire(e, _behaviour);
            }

            foreach (CommandBehaviour c in ProcCommand)
            {
                if (c != null)
                {
                    c.Run();
                }
            }
        }

        protected void ExecuteFailedProcCommands()
        {
            foreach (CommandBehaviour c in FailedProcCommand)
            {
                if (c != null)
                {
                    c.Run();
                }
            }
        }

        /// <summary>
        /// An empty list counts as not passed, so a goal with no success restrictions never
        /// succeeds; otherwise every listed event must be fireable.
        /// </summary>
        protected bool AreSuccessRestrictionsPassed()
        {
            if (SuccessRestriction.Count == 0)
            {
                return false;
            }

            bool result = true;

            // The loop does not stop at the first failure, so CanFire is still called for every
            // event. Example: for [A, B] with only B fireable, the result is false.
            foreach (string c in SuccessRestriction)
            {
                if (!GameEventService.CanFire(c))
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Follows the same all-must-pass rule as success, so an empty list means the goal never
        /// fails early.
        /// </summary>
        protected bool AreFailureRestrictionsPassed()
        {
            if (FailureRestriction.Count == 0)
            {
                return false;
            }

            bool result = true;

            foreach (string c in FailureRestriction)
            {
                if (!GameEventService.CanFire(c))
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Subclasses override this with the activity loop; the default finishes after one frame.
        /// </summary>
        protected virtual IEnumerator ActivityCoroutine() { yield return null; }

        /// <summary>
        /// Starts the coroutine on GameManager.Instance and keeps the handle so that Cancel can
        /// stop it.
        /// </summary>
        protected override void RunInternal()
        {
            _startedActivity = GameManager.Instance.StartCoroutine(ActivityCoroutine());
        }

        /// <summary>
        /// Does nothing when no handle is held; otherwise it stops the coroutine and clears the
        /// handle so that Toggle starts a fresh one next time.
        /// </summary>
        public override void Cancel()
        {
            if (_startedActivity == null)
            {
                return;
            }

            GameManager.Instance.StopCoroutine(_startedActivity);
            _startedActivity = null;
        }

        /// <summary>
        /// Cancels when a handle is held and otherwise calls base.Run. Because a coroutine that
        /// ends by itself keeps its handle, toggling after a natural finish cancels instead of
        /// restarting.
        /// </summary>
        public void Toggle()
        {
            if (_startedActivity != null)
            {
                Cancel();
            }
            else
            {
                base.Run();
            }
        }
    }

    /// <summary>
    /// An Inspector-facing handler holding the same settings as the command, exposed through
    /// read-only enumerable properties.
    /// </summary>
    public abstract class AbstractGoalActivityHandler : AbstractCommandHandler, IToggleableCommand
    {
        [Tooltip("Optional Command to trigger on each positive action towards the goal")]
        [SerializeField]
        protected List<CommandBehaviour> ProcCommand;

        [Tooltip("Optional Command to trigger on each positive action towards the goal")]
        [GameEvent]
        [SerializeField]
        protected List<string> ProcEvent;

        [Tooltip("Optional Command to trigger on each positive action towards the goal")]
        [SerializeField]
        protected List<CommandBehaviour> FailedProcCommand;

        [Tooltip("Command that if it can be fired, will prompt the Goal to be successfull")]
        [GameEvent]
        [SerializeField]
        protected List<string> SuccessRestriction;

        [Tooltip("Command that if it can be fired, will prematurely break the goal coroutine")]
        [GameEvent]
        [SerializeField]
        protected List<string> FailureRestriction;

        [Tooltip("If false, will still notify goal, but won't interrupt activity")]
        [SerializeField]
        protected bool StopActivityOnSuccess = true;

        [Tooltip("If true, will not throw a success if it's already true on start of activity")]
        [SerializeField]
        protected bool IgnoreSuccessOnStart;

        public IEnumerable<CommandBehaviour> ProcCommands { get { return ProcCommand; } }

        public IEnumerable<string> ProcEvents { get { return ProcEvent; } }

        public IEnumerable<CommandBehaviour> FailedProcCommands { get { return FailedProcCommand; } }

        public IEnumerable<string> SuccessRestrictions { get { return SuccessRestriction; } }

        public IEnumerable<string> FailureRestrictions { get { return FailureRestriction; } }

        /// <summary>
        /// Forwards the call only when the currently selected command implements ICancelable;
        /// otherwise the call does nothing.
        /// </summary>
        public virtual void Cancel()
        {
            if (CommandList[_runCommand] is ICancelable c)
            {
                c.Cancel();
            }
        }

        /// <summary>
        /// Forwards the same way for IToggleableCommand, so toggling works only if the selected
        /// command supports it.
        /// </summary>
        public virtual void Toggle()
        {
            if (CommandList[_runCommand] is IToggleableCommand c)
            {
                c.Toggle();
            }
        }
    }
}
