/*
 * Builds a table of goal commands for drag, tap, slide and multi-target interactions. Each command
 * gets this handler plus the success and failure commands, event and restriction settings that
 * come from the base goal handler. Run is routed to Toggle. OnAwake replaces a null ProcCommand
 * with an empty list, so the commands are not handed a null list from that field.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// Extends Partner's GoalActivityCommand
    /// </summary>
    public class GoalActivityCommand : AbstractGoalActivityHandler
    {
        /// <summary>
        /// The drag source used by every command except TapOnObject.
        /// </summary>
        [Header("Command Params")]
        [Tooltip("The gameobject that will be dragged around")]
        [SerializeField, Context( RequiredInContext = "Drag" )]
        private GameObject _dragObject;

        /// <summary>
        /// The hit target for the single-target commands; MultiDragAndDrop uses
        /// MultiTargetsAndCommands instead.
        /// </summary>
        [Tooltip("The gameobject that will be tested against during coroutine")]
        [SerializeField]
        private GameObject _hitTestAgainstObject;

        /// <summary>
        /// Passed only to SlideAndDrop, as the place where the drag object starts.
        /// </summary>
        [Tooltip("SlideAndDrop only - Where drag object starts")]
        [SerializeField, Context( ShowInContext = "Slide" )]
        private GameObject _slideStartObject;

        /// <summary>
        /// Pairs a drop target with the command behaviour tied to it, for MultiDragAndDrop.
        /// </summary>
        [System.Serializable]
        public class TargetAndCommand
        {
            public GameObject gameobject;
            public CommandBehaviour commandBehaviour;
        }

        [SerializeField]
        private List<TargetAndCommand> MultiTargetsAndCommands;

        protected override void OnAwake()
        {
            base.OnAwake();
            if (ProcCommand == null)
            {
                ProcCommand = new List<CommandBehaviour>();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// Run does what Toggle does on this handler, instead of a plain run.
        /// </summary>
        public override void Run()
        {
            Toggle();
        }

        public override void Cancel()
        {
            base.Cancel();
        }

        /// <summary>
        /// Every command receives this handler and the same base-class settings in the same order.
        /// They differ only in the objects they get: TapOnObject has no drag object, SlideAndDrop
        /// adds the slide start, and MultiDragAndDrop takes the target list instead of a single hit
        /// target.
        /// </summary>
        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            var result = base.CreateCommandList();
            result.Add("DragAndHold", new DragAndHoldGoalCommand(this, _dragObject, _hitTestAgainstObject, ProcCommand, ProcEvent, FailedProcCommand, SuccessRestriction, FailureRestriction, StopActivityOnSuccess, IgnoreSuccessOnStart));
            result.Add("DragAndDrop", new DragAndDropGoalCommand(this, _dragObject, _hitTestAgainstObject, ProcCommand, ProcEvent, FailedProcCommand, SuccessRestriction, FailureRestriction, StopActivityOnSuccess, IgnoreSuccessOnStart));
            result.Add("TapOnObject", new ClickOnObjectGoalCommand(this, _hitTestAgainstObject, ProcCommand, ProcEvent, FailedProcCommand, SuccessRestriction, FailureRestriction, StopActivityOnSuccess, IgnoreSuccessOnStart));
            result.Add("SlideAndDrop", new SlideAndDropGoalCommand(this, _dragObject, _hitTestAgainstObject, _slideStartObject, ProcCommand, ProcEvent, FailedProcCommand, SuccessRestriction, FailureRestriction, StopActivityOnSuccess, IgnoreSuccessOnStart));
            result.Add("MultiDragAndDrop", new MultiDragAndDropGoalCommand(this, _dragObject, MultiTargetsAndCommands, ProcCommand, ProcEvent, FailedProcCommand, SuccessRestriction, FailureRestriction, StopActivityOnSuccess, IgnoreSuccessOnStart));
            result.Add("DragOver", new DragOverGoalCommand(this, _dragObject, _hitTestAgainstObject, ProcCommand, ProcEvent, FailedProcCommand, SuccessRestriction, FailureRestriction, StopActivityOnSuccess, IgnoreSuccessOnStart));
            return result;
        }
    }
}
