/*
 * Inspector-driven commands that drive a Unity Animator. They set bool, int or float parameters,
 * fire triggers, and run a trigger as a goal that finishes when a named animator state completes.
 * AnimatorCommand and AnimatorGoal each publish keyed command objects through CreateCommandList,
 * and OnReset picks the default key. Animation-completed callbacks reach a handler through
 * IAnimationCompleted and are forwarded to its Command; SetTriggerAnimatorGoal checks the animator
 * and the state, then reports completion to its parent goal handler.
 */
using PRIBEVAN.Commands;
using PRIBEVAN.Storage;
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class AnimatorCommand : AbstractCommandHandler, IAnimationCompleted
    {
        [Header("Command Params")]
        [Context(RequiredInContext = "!Triggerable")]
        [SerializeField]
        protected Animator _animator;
        [Tooltip("The name of the variable thet is to be changed. Used by Animator Commands")]
        [MenuMethod("ClearEvent")]
        [SerializeField]
        protected string _variableName;
        [Tooltip("This is the animation state which includes layers e.g. 'Interaction.Grab'")]
        [SerializeField]
        private string _animatorState;
        [Tooltip("Set a variable of type bool")]
        [Context(UsedInContext = "Bool")]
        [SerializeField]
        protected bool _setBool;
        [Tooltip("Set a variable of type integer")]
        [Context(UsedInContext = "Int")]
        [SerializeField]
        protected int _setInt;
        [Tooltip("Set a variable of type float")]
        [Context(UsedInContext = "Float")]
        [SerializeField]
        protected float _setFloat;
        /// <summary>
        /// When true, OnStart swaps _animator for the Animator on Game.PlayerObject, and
        /// TriggerableSetAnimatorTrigger looks up the player's Animator when it runs.
        /// </summary>
        [Context(UsedInContext = "Trigger")]
        [SerializeField]
        private bool _usePlayer = false;
        /// <summary>
        /// The bool, int and float setters are built even when no Animator is assigned. The trigger
        /// command needs one, because its constructor reads target.gameObject, so when _animator is
        /// null a NullObjectCommand is registered under the same key instead.
        /// </summary>
        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            Dictionary<string, ICommand> list = base.CreateCommandList();
            list.Add("Animator/SetBool", new SetAnimatorBool(_animator, _variableName, _setBool));
            list.Add("Animator/SetInt", new SetAnimatorInt(_animator, _variableName, _setInt));
            list.Add("Animator/SetFloat", new SetAnimatorFloat(_animator, _variableName, _setFloat));
            if (_animator != null)
            {
                list.Add("Animator/ActivateTrigger", new SetAnimatorTrigger(_animator, _variableName, _usePlayer));
            }
            else
            {
                list.Add("Animator/ActivateTrigger", new NullObjectCommand(null));
            }
            list.Add("Animator/Triggerable/Trigger", new TriggerableSetAnimatorTrigger(_variableName, _usePlayer));

            return list;
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_usePlayer)
            {
                _animator = Game.PlayerObject.GetComponent<Animator>();
            }
        }

        /// <summary>
        /// Editor reset picks up an Animator on the same object if there is one, and makes the
        /// trigger the default command.
        /// </summary>
        protected override void OnReset()
        {
            if (gameObject.GetComponent<Animator>())
            {
                _animator = gameObject.GetComponent<Animator>();
            }
            _runCommand = "Animator/ActivateTrigger";
        }
        public string AnimatorState
        {
            get
            {
                return _animatorState;
            }
        }
        /// <summary>
        /// Forwards the callback only when the handler's Command implements IAnimationCompleted;
        /// otherwise the callback is ignored.
        /// </summary>
        public void AnimationCompleted(Animator animator, AnimatorStateInfo animationInfo)
        {
            IAnimationCompleted animationCompleted = Command as IAnimationCompleted;
            if (animationCompleted != null)
            {
                animationCompleted.AnimationCompleted(animator, animationInfo);
            }
        }
    }
    /// <summary>
    /// Sets one bool parameter to a value fixed at construction; the int and float classes below
    /// follow the same pattern.
    /// </summary>
    public class SetAnimatorBool : AbstractCommand
    {
        private Animator _targetObject;
        private string _name;
        private bool _value;

        public SetAnimatorBool(Animator target, string name, bool value) : base(null)
        {
            _targetObject = target;
            _name = name;
            _value = value;
        }

        protected override void RunInternal()
        {
            _targetObject.SetBool(_name, _value);
        }
    }

    public class SetAnimatorInt : AbstractCommand
    {
        private Animator _targetObject;
        private string _name;
        private int _value;

        public SetAnimatorInt(Animator target, string name, int value) : base(null)
        {
            _targetObject = target;
            _name = name;
            _value = value;
        }

        protected override void RunInternal()
        {
            _targetObject.SetInteger(_name, _value);
        }
    }

    public class SetAnimatorFloat : AbstractCommand
    {
        private Animator _animator;
        private string _name;
        private float _value;

        public SetAnimatorFloat(Animator animator, string name, float value):base(null)
        {
            _animator = animator;
            _name = name;
            _value = value;
        }

        protected override void RunInternal()
        {
            _animator.SetFloat(_name, _value);
        }
    }

    public class SetAnimatorTrigger : AbstractTriggerableCommand
    {
        private string _name;
        private bool _usePlayer;

        /// <summary>
        /// Reads target.gameObject, so target must not be null; the Animator is looked up again on
        /// the command's gameObject on each run.
        /// </summary>
        public SetAnimatorTrigger(Animator target, string name, bool usePlayer) : base(target.gameObject)
        {
            _name = name;
            _usePlayer = usePlayer;
        }

        /// <summary>
        /// A missing Animator is logged with the parent's name rather than thrown.
        /// </summary>
        protected override void RunInternal()
        {
            Animator animator = gameObject.GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetTrigger(_name);
            }
            else
            {
                Log.Error("Command", "Command '" + parent.name + "' (" + GetType() + ") could not find the Animator on gameobject: " + gameObject.name, gameObject);
            }
        }
    }

    /// <summary>
    /// Built with no target. The Animator comes either from the player object or from the
    /// gameObject the command has when it runs.
    /// </summary>
    public class TriggerableSetAnimatorTrigger : AbstractTriggerableCommand
    {
        private string _name;
        private bool _usePlayer;

        public TriggerableSetAnimatorTrigger(string name) : base(null)
        {
            _name = name;
        }

        public TriggerableSetAnimatorTrigger(string name, bool usePlayer):base(null)
        {
            _name = name;
            _usePlayer = usePlayer;
            
        }

        protected override void RunInternal()
        {
            Animator animator = null;
            if (_usePlayer)
            {
                animator = Game.PlayerObject.GetComponent<Animator>();
            }
            else
            {
                animator = gameObject.GetComponent<Animator>();
            }
            if (animator != null)
            {
                animator.SetTrigger(_name);
            }
            else
            {
                Log.Error("Command", "Command '" + parent.name + "' (" + GetType() + ") could not find the Animator on gameobject: " + gameObject.name, gameObject);
            }
        }
    }

    /// <summary>
    /// A trigger that counts as a goal: it fires _triggerName, and reports completion only when the
    /// matching animation state finishes on its own object.
    /// </summary>
    public class SetTriggerAnimatorGoal : AbstractTriggerableGoalCommand, IAnimationCompleted
    {
        private string _triggerName;
        private string _animatorStateName;

        public SetTriggerAnimatorGoal(Animator target, string triggerName, string animatorStateName) : base(target.gameObject)
        {
            _triggerName = triggerName;
            _animatorStateName = animatorStateName;
        }

        /// <summary>
        /// Both the trigger name and the state name are required; if either is missing, this is
        /// logged and the goal does not run.
        /// </summary>
        protected override bool CanRun()
        {
            if (string.IsNullOrEmpty(_triggerName) || string.IsNullOrEmpty(_animatorStateName))
            {
                Log.Error("Goal", "Animator couldn't run animation goal since it requires a trigger name and the animator's state", gameObject);
                return false;
            }
            return base.CanRun();
        }

        protected override void RunInternal()
        {
            Animator animator = gameObject.GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetTrigger(_triggerName);
            }
            else
            {
                Log.Error("Command", "Command '" + parent.name + "' (" + GetType() + ") could not find the Animator on gameobject: " + gameObject.name, gameObject);
            }
        }

        /// <summary>
        /// Ignores callbacks from other objects' animators and from other states. IsName accepts
        /// the state name with or without its layer prefix, so the tooltip's 'Interaction.Grab'
        /// form works.
        /// </summary>
        public void AnimationCompleted(Animator animator, AnimatorStateInfo animationInfo)
        {
            if (animator.gameObject != this.gameObject || string.IsNullOrEmpty(_animatorStateName) || !animationInfo.IsName( _animatorStateName))
            {
                return;
            }
            Complete();
        }
    }

    /// <summary>
    /// A handler that is itself a goal. It runs its command and reports to the IGoalCommandHandler
    /// found in OnAwake, either at once or when its command's goal finishes.
    /// </summary>
    public class AnimatorGoal : AbstractCommandHandler, IAnimationCompleted, IGoal, IGoalCompleted
    {
        [Header("Command Params")]
        [Context(RequiredInContext = "Trigger")]
        [SerializeField]
        protected Animator _animator;
        [Tooltip("The name of the variable thet is to be changed. Used by Animator Commands")]
        [MenuMethod("ClearEvent")]
        [SerializeField]
        protected string _variableName;
        [Tooltip("This is the animation state which includes layers e.g. 'Interaction.Grab'")]
        [SerializeField]
        private string _animatorState;
        [SerializeField]
        private bool _usePlayer = false;

        /// <summary>
        /// Found in OnAwake with GetComponentInParent, which also searches this object itself.
        /// </summary>
        private IGoalCommandHandler _parentGoalHandler;

        /// <summary>
        /// Only the goal trigger is offered. Without an Animator a NullObjectCommand is registered
        /// under the same key, because SetTriggerAnimatorGoal reads target.gameObject.
        /// </summary>
        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            Dictionary<string, ICommand> list = base.CreateCommandList();
            if (_animator != null)
            {
                list.Add("Animator/Triggerable/TriggerWithCallback", new SetTriggerAnimatorGoal(_animator, _variableName, _animatorState));
            }
            else
            {
                list.Add("Animator/Triggerable/TriggerWithCallback", new NullObjectCommand(null));
            }

            return list;
        }

        /// <summary>
        /// State becomes Running after the base run. If the command is not a goal (checked by
        /// IsGoal), no completion will call back, so the goal completes at once; otherwise
        /// completion waits for GoalCompleted.
        /// </summary>
        public override void Run()
        {
            base.Run();
            State = GoalState.Running;
            if (Command.IsGoal() == false)
            {
                State = GoalState.Complete;
                this.Complete(_parentGoalHandler);
            }
        }

        /// <summary>
        /// Same as Run, but passes the target through to the base run.
        /// </summary>
        public override void Run(GameObject gameObject)
        {
            base.Run(gameObject);
            State = GoalState.Running;
            if (Command.IsGoal() == false)
            {
                State = GoalState.Complete;
                this.Complete(_parentGoalHandler);
            }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            _parentGoalHandler = GetComponentInParent<IGoalCommandHandler>();
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_usePlayer)
            {
                _animator = Game.PlayerObject.GetComponent<Animator>();
            }
        }

        public string AnimatorState
        {
            get
            {
                return _animatorState;
            }
        }

        public void AnimationCompleted(Animator animator, AnimatorStateInfo animationInfo)
        {
            IAnimationCompleted animationCompleted = Command as IAnimationCompleted;
            if (animationCompleted != null)
            {
                animationCompleted.AnimationCompleted(animator, animationInfo);
            }
        }

        /// <summary>
        /// Compares the incoming name with the type name of Command, which
        /// AbstractTriggerableGoalCommand uses as its Name, so completion of SetTriggerAnimatorGoal
        /// matches here.
        /// </summary>
        public virtual void GoalCompleted(string goalName)
        {
            if (goalName.EqualsInvariant(Command.GetType().Name))
            {
                State = GoalState.Complete;
                this.Complete(_parentGoalHandler);
            }
        }

        public GoalState State
        {
            get;
            private set;
        }

        public string Category
        {
            get { throw new System.NotImplementedException(); }
        }


        /// <summary>
        /// Type name of the concrete class; setting it throws, so parent handlers always see a
        /// fixed name.
        /// </summary>
        public override string Name
        {
            get
            {
                return GetType().Name;
            }
            set
            {
                throw new System.Exception("Can't set name of goal on handler");
            }
        }

        public bool IsInCategory(string category)
        {
            return false;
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

        public void Override(IGoal byGoal)
        {
            throw new System.NotImplementedException();
        }

        public void Cancel()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Editor reset uses an Animator on this object if there is one, and makes the goal trigger
        /// the default command.
        /// </summary>
        protected override void OnReset()
        {
            if (gameObject.GetComponent<Animator>())
            {
                _animator = gameObject.GetComponent<Animator>();
            }
            _runCommand = "Animator/Triggerable/TriggerWithCallback";
        }
    }
}
