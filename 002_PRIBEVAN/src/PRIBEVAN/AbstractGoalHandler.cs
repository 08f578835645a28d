/*
 * Runs a list of child commands as goals, either all at once or one after another, and fires its
 * completion actions once that list is empty. Run starts the work. In sequence mode it invokes the
 * first entry, and InvokeCommand keeps running the entries that follow until it has started one
 * that is a goal. Child goals report back by name through GoalCompleted, which in sequence mode
 * resumes with the entry after the finished one and reuses the target stored by Run. Goals can
 * also be added at runtime by type, under append, override or replace rules.
 */
using UnityEngine;
using PRIBEVAN.Commands;
using PRIBEVAN.Events;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

namespace PRIBEVAN
{
    public abstract class AbstractGoalHandler : AbstractHandler, IGoalCommandHandler
    {
        /// <summary>
        /// Commands run by Complete after OnComplete has fired; null entries are logged and
        /// skipped.
        /// </summary>
        [SerializeField] private List<CommandBehaviour> _onCompleted = null;
        /// <summary>
        /// Replaced with a new UnityEvent in OnAwake, so listeners added before awake are lost.
        /// </summary>
        [HideInInspector] public UnityEvent OnComplete = null;
        /// <summary>
        /// Chooses between the parallel and sequence paths in Run and GoalCompleted; any other
        /// value makes Run throw.
        /// </summary>
        [SerializeField] private Execute _executionMode = Execute.InSequence;
        [SerializeField] private GoalSorting _sortMode;
        /// <summary>
        /// Target given to the last sequenced Run(target), reused by CompleteNextGoal so later
        /// goals in the sequence get the same context; cleared when Run(target) finds no commands.
        /// </summary>
        private GameObject _lastTarget;

        
        protected AbstractGoalHandler()
        {

        }

        protected override void OnAwake()
        {
            base.OnAwake();
            OnComplete = new UnityEvent();
        }

        /// <summary>
        /// Goal commands read this and ChildDispatchTargetting in their Complete, and pass both,
        /// with their Name, to DispatchTargetted on this component.
        /// </summary>
        public DispatchMode ChildDispatchMode
        {
            get
            {
                return DispatchMode.Parent;
            }
        }
        // The child goals send messages down to their parent goal handlers
        public DispatchTargetting ChildDispatchTargetting
        {
            get
            {
                return DispatchTargetting.This;
            }
        }


        public GameObject GetDispatchTarget()
        {
            return gameObject;
        }

        public virtual Behaviour TargetComponent
        {
            get
            {
                return this;
            }
        }

        public bool HasFirst
        {
            get
            {
                return First != null;
            }
        }

        /// <summary>
        /// Null when the list is empty; HasFirst is only a null test on this.
        /// </summary>
        public CommandBehaviour First
        {
            get
            {
                return Command.Count > 0 ? Command[0] : null;
            }
        }

        /// <summary>
        /// With no commands the handler completes at once. Parallel mode hands off to
        /// AbstractHandler.Run, whose loop calls this class's InvokeCommand override for each
        /// entry. Sequence mode starts only the first entry, subject to CanRun; the rest follow
        /// through InvokeCommand and CompleteNextGoal.
        /// </summary>
        public override void Run()
        {
            if (Command.Count == 0)
            {
                Complete();
                return;
            }

            SortGoals();

            if (_executionMode == Execute.InParallel)
            {
                base.Run();
                return;
            }
            else if (_executionMode == Execute.InSequence)
            {
                if (CanRun())
                {
                   InvokeCommand(First, null);
                }

                return;
            }

            throw new NotImplementedException("Execution " + _executionMode + " mode not implemented");
        }

        /// <summary>
        /// Same as Run, but in sequence mode the target is kept in _lastTarget, so goals started
        /// later by CompleteNextGoal receive it too.
        /// </summary>
        public override void Run(GameObject target)
        {
            if (Command.Count == 0)
            {
                Complete();
                _lastTarget = null;
                return;
            }
            
            SortGoals();

            if (_executionMode == Execute.InParallel)
            {
                base.Run(target);
                return;
            }
            else if (_executionMode == Execute.InSequence)
            {
                if (CanRun())
                {
                    _lastTarget = target;
                    InvokeCommand(First, target);
                }

                return;
            }

            throw new NotImplementedException("Execution " + _executionMode + " mode not implemented");
        }

        /// <summary>
        /// Runs entries from the given command's position onward. Each entry that is not an IGoal
        /// is run and passed to OnCompleted at once. The first IGoal that runs ends the loop, so
        /// the chain waits for that goal's GoalCompleted. Example: for [A, G, B], invoking A runs
        /// A, calls OnCompleted(A), runs G and stops, and B waits.
        /// </summary>
        protected override void InvokeCommand(ICommand command, GameObject context)
        {
            int child = Command.FindIndex(command);
            // A command that is not in the list is logged, and nothing runs.
            if (child == -1)
            {
                Log.Error("Goal", "Command does not exist: " + command.ToString(), gameObject);
                return;
            }
            for (int i = child; i < Command.Count; i++)
            {
                CommandBehaviour current = Command[i];
                base.InvokeCommand(current, context);
                    
                if (current is IGoal)
                {
                    break;
                }

                OnCompleted(current);
            }
        }

        /// <summary>
        /// Entry point for a child goal's completion, keyed by goal name; it does nothing once the
        /// list is empty.
        /// </summary>
        public void GoalCompleted(string goalName)
        {
            Log.Error("Goal", "Heard about goal completion: " + goalName + ". Remaining goals are: " + string.Join(", ", Command.GetNames() ));
            if (Command.Count == 0)
            {
                return;
            }

            if (_executionMode == Execute.InParallel)
            {
                CompleteGoal(goalName);
            }
            else if (_executionMode == Execute.InSequence)
            {
                CompleteNextGoal(goalName);
            }
        }

        /// <summary>
        /// Looks up by the type's simple name, which matches goals whose Name is their type name,
        /// such as AbstractTriggerableGoalCommand.
        /// </summary>
        public TGoal FindGoal<TGoal>() where TGoal : CommandBehaviour, IGoal
        {
            return (TGoal)Command.FindNamed(typeof(TGoal).Name, false);
        }

        public TGoal FindGoalOfType<TGoal>() where TGoal : CommandBehaviour, IGoal
        {
            return (TGoal)Command.FindFirstOfType(typeof(TGoal));
        }

        /// <summary>
        /// Searches the list first, then components on direct children (adding any it finds through
        /// AddGoal), and only then creates a new child object holding a fresh TGoal.
        /// </summary>
        public TGoal FindOrAddGoal<TGoal>(GoalAggregationMode aggregationMode = GoalAggregationMode.Append) where TGoal : CommandBehaviour, IGoal
        {
            TGoal goal = FindGoal<TGoal>();
            if (goal == null)
            {
                goal = gameObject.GetComponentInDirectChildren<TGoal>(false);
                if (goal != null)
                {
                    AddGoal(goal, aggregationMode);
                }
            }

            if (goal == null)
            {
                goal = AddGoal<TGoal>(aggregationMode);
            }

            return goal;
        }

        public TGoal AddGoal<TGoal>(GoalAggregationMode aggregationMode = GoalAggregationMode.Append) where TGoal : CommandBehaviour, IGoal
        {
            // Each call creates a new child GameObject named after the goal type and attaches a
            // new TGoal to it.
            GameObject goalHolder = gameObject.AppendChild(typeof(TGoal).Name);
            TGoal goal = goalHolder.AddComponent<TGoal>();
            
            return AddGoal(goal, aggregationMode);
        }

        /// <summary>
        /// Append always adds the goal. Override passes the new goal to an existing goal of the
        /// same type name through Override, and then does not add it. Replace cancels the first
        /// entry whose runtime type matches exactly and adds the new goal; if nothing matches,
        /// nothing is added. The passed goal is returned in every case.
        /// </summary>
        public TGoal AddGoal<TGoal>(TGoal goal, GoalAggregationMode aggregationMode = GoalAggregationMode.Append) where TGoal : CommandBehaviour, IGoal
        {
            switch (aggregationMode)
            {
                case GoalAggregationMode.Append:
                    AddGoalInternal(goal);
                    break;
                case GoalAggregationMode.Override:
                    TGoal existing = FindGoal<TGoal>();
                    if (existing != null)
                    {
                        existing.Override(goal);
                    }
                    else
                    {
                        AddGoalInternal(goal);
                    }
                    break;
                case GoalAggregationMode.Replace:
                    Type type = goal.GetType();

                    foreach (CommandBehaviour all in Commands)
                    {
                        Type allType = all.GetType();
                        if (allType == type)
                        {
                            IGoal existingGoal = all as IGoal;
                            if (existingGoal != null)
                            {
                                existingGoal.Cancel();
                            }

                            AddGoalInternal(goal);
                            // Stops enumerating at once, because AddGoalInternal has just added to
                            // the very list being iterated, and the enumerator would throw on its
                            // next step.
                            break;
                        }
                    }

                    break;
            }

            return goal;
        }

        /// <summary>
        /// Every path that adds a goal goes through here, so sorting and the OnAdded hook run after
        /// the list changes.
        /// </summary>
        private void AddGoalInternal<TGoal>(TGoal goal) where TGoal : CommandBehaviour, IGoal
        {
            Command.Add(goal);
            SortGoals();
            OnAdded(goal);
            
        }

        /// <summary>
        /// Moves the entry with the goal's name to index 0, so First and a sequenced Run pick it
        /// next.
        /// </summary>
        protected void MoveToTop(IGoal goal)
        {
            CommandBehaviour oldGoalTop = Command.FindNamed(goal.Name, false);
            Log.ErrorIf("Goal", oldGoalTop == null, "Goal does not exist: " + goal.Name, gameObject);
            Command.Remove(oldGoalTop);
            Command.Insert(0, oldGoalTop);
        }

        private void StartOnRun(IGoal goal)
        {
            if (goal.State != GoalState.Running)
            {
                (goal as IRun).Run();
            }
        }

        /// <summary>
        /// Parallel completion passes the finished entry to OnCompleted, then completes the handler
        /// if the list is now empty. A name that is not in the list only leads to that empty check.
        /// </summary>
        private void CompleteGoal(string goalName)
        {
            CommandBehaviour completedGoal = Command.FindNamed(goalName, false);
            if (completedGoal != null)
            {
                OnCompleted(completedGoal);
            }

            if (Command.Count == 0)
            {
                Complete();
            }
        }

        /// <summary>
        /// Sequence completion. The next index is taken before OnCompleted because an override may
        /// remove the finished goal; if it did, later entries have shifted down by one and next is
        /// decremented. Example: with [A, B, C] and A done, next is 1; if A was removed the list is
        /// [B, C] and next becomes 0, which is still B. Unknown names do nothing.
        /// </summary>
        private void CompleteNextGoal(string goalName)
        {
            CommandBehaviour goalToComplete = Command.FindNamed(goalName, false);
            if (goalToComplete != null)
            {
                int next = Command.FindIndex(goalToComplete) + 1;
                OnCompleted(goalToComplete);

                if (Command.Count == 0)
                {
                    Complete();
                    return;
                }

                if (Command.FindIndex(goalToComplete) == -1)
                {
                    next--;
                }

                // When the finished goal was the last entry and is still in the list, nothing more
                // is started.
                if (next < Command.Count)
                {
                    InvokeCommand(Command[next], _lastTarget);
                }
            }
        }

        /// <summary>
        /// Hook called for each finished entry, goal or not. The base class never removes entries,
        /// so completing after a goal finishes needs an override that removes entries from Command.
        /// </summary>
        protected virtual void OnCompleted(ICommand command)
        {
         
        }

        protected virtual void OnAdded(ICommand command)
        {
        }

        /// <summary>
        /// Fires the UnityEvent, runs each _onCompleted command, then calls the OnCompleted() hook.
        /// </summary>
        private void Complete()
        {
            OnComplete.Invoke();
            
            foreach (CommandBehaviour command in _onCompleted)
            {
                if (command == null)
                {
                    Log.Error("Goal", "Goal handler '" + name + "''s on complete command was missing", gameObject);
                    continue;
                }
                command.Run();
            }
            OnCompleted();
        }

        protected virtual void OnCompleted()
        {

        }

        public bool IsRunning()
        {
            return false;
        }

        /// <summary>
        /// Complete means that no entries remain in the list.
        /// </summary>
        public bool IsComplete()
        {
            return Command.Count == 0;
        }

        private void SortGoals()
        {
            if (Command.Count == 0)
            {
                return;
            }

            switch (_sortMode)
            {
                case GoalSorting.HighestPriority:

                    break;
                default:
                    break;
            }
        }
    }
}
