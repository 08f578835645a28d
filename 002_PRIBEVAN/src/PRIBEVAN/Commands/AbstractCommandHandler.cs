/*
 * Lets a scene object run one command chosen by the serialized key _runCommand from a dictionary.
 * Subclasses build that dictionary in CreateCommandList, and it is created lazily on first use of
 * CommandList or Commands and then cached. Run and Run(GameObject) check the key, hand nested
 * commands this handler through PreRun, run the command and then call the RunInternal hook.
 * Run(GameObject) goes through InvokeCommand, so triggerable commands receive the triggering
 * object as their context. Name, HasPredefinedTarget and the error checks all resolve through the
 * same key. Command and GetCommand read the backing field directly, so they return null until
 * something else has built the list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PRIBEVAN.Events;
using PRIBEVAN.Storage;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Base class for any event that uses commands in its invocation.
    /// </summary>
    public abstract class AbstractCommandHandler : TriggerCommandBehaviour, IGoalCommandHandler
    {
        /// <summary>
        /// The key into CommandList. "None" (CommandAttribute.DefaultCommandName) selects the
        /// NullObjectCommand entry of the default list.
        /// </summary>
        [Tooltip("Specify a command to run from the list. Commands will become available when you've set the neccessary 'Command Params' below.")]
        [Command]
        [SerializeField]
        protected string _runCommand;

        /// <summary>
        /// Built once, on the first read of CommandList or Commands, and reused for the lifetime of
        /// this component.
        /// </summary>
        Dictionary<string, ICommand> _commandList;

        /// <summary>
        /// The placeholder name "None" counts as no command, just like null or an empty string.
        /// </summary>
        public bool IsCommandNullOrEmpty()
        {
            return string.IsNullOrEmpty(_runCommand) || _runCommand.EqualsInvariant(CommandAttribute.DefaultCommandName);
        }

        /// <summary>
        /// Checks in order that the list is non-empty, that a key is set and that the key exists.
        /// Each failure logs and returns an empty string, so callers never get null.
        /// </summary>
        public override string Name
        {
            get
            {
                if (CommandList.IsNullOrEmpty())
                {
                    Log.Error("Command list is null!", this);
                    return string.Empty;
                }

                if (string.IsNullOrEmpty(_runCommand))
                {
                    Log.Error("run command is null on handler!", this);
                    return string.Empty;
                }

                if (!CommandList.ContainsKey(_runCommand))
                {
                    Log.Error("Run command '" + _runCommand + "' does not exist in the command list of the handler!", this);
                    return string.Empty;
                }

                // A command that implements INamed supplies its own name. Otherwise the class name
                // is used, e.g. "NullObjectCommand" for the default entry.
                var named = CommandList[_runCommand] as INamed;
                if (named != null)
                {
                    return named.Name;
                }
                return CommandList[_runCommand].GetType().Name;
            }
            set { throw new System.NotImplementedException("You can't set the Name at runtime"); }
        }

        public string RunCommand
        {
            get { return _runCommand; }
        }

        /// <summary>
        /// Every access through this property guarantees the dictionary exists before a lookup.
        /// </summary>
        protected Dictionary<string, ICommand> CommandList
        {
            get 
            {
                if (_commandList == null)
                {
                    _commandList = CreateCommandList();
                }
                return _commandList; 
            }
        }

        /// <summary>
        /// Unlike Commands, this does not build the list and returns null until the list has been
        /// built.
        /// </summary>
        public string[] GetCommandListKeys()
        {
            return _commandList == null ? null : _commandList.Keys.ToArray();
        }

        /// <summary>
        /// A built list whose keys lack _runCommand makes the dictionary indexer throw
        /// KeyNotFoundException instead of returning null.
        /// </summary>
        public ICommand Command
        {
            get 
            {
                if (_commandList.IsNullOrEmpty())
                {
                    return null;
                }
                return _commandList[_runCommand]; 
            }
        }

        /// <summary>
        /// Same lookup rules as Command, but for any key: null before the list is built, and an
        /// exception for a missing key.
        /// </summary>
        public ICommand GetCommand(string key)
        {
            if (_commandList.IsNullOrEmpty())
            {
                return null;
            }
            return _commandList[key];
        }
        
        
        // IDispatchTarget method implementations. Only used if the command handler is being used as a mediator between a dispatcher and some other event system.
        #region Implementation of IDispatchTarget
        public DispatchMode ChildDispatchMode
        {
            get { return DispatchMode.Parent; }
        }

        public DispatchTargetting ChildDispatchTargetting
        {
            get { return DispatchTargetting.This; }
        }

        /// <summary>
        /// The handler dispatches to its own GameObject.
        /// </summary>
        public GameObject GetDispatchTarget()
        {
            return gameObject;
        }

        /// <summary>
        /// This is the method employed by various dispatchers that can pass their TargetComponent to the command that they're attached to
        /// </summary>
        public virtual Behaviour TargetComponent
        {
            // Dispatchers pass this component on by default; subclasses can expose a different
            // Behaviour.
            get { return this; }
        }

        /// <summary>
        /// Answers false when no valid command is selected, so the caller's target is forwarded. It
        /// answers true for commands that are not triggerable. Triggerable commands answer for
        /// themselves.
        /// </summary>
        public override bool HasPredefinedTarget()
        {
            if (string.IsNullOrEmpty(_runCommand) || !CommandList.ContainsKey(_runCommand))
            {
                // no commands would imply that this should forward the requested target
                return false;
            }

            var triggerableCommand = CommandList[_runCommand] as ITriggerCommand;
            if (triggerableCommand == null)
            {
                // non-triggerable commands do not dictate that they have a predefined target... the commands themselves do
                return true;
            }

            return triggerableCommand.HasPredefinedTarget();
        }
        #endregion


        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            // Only a null or empty key is reported here; a key of "None" or a key missing from the
            // list is not.
            Log.ErrorIf("Events", string.IsNullOrEmpty(_runCommand), "Handler '" + gameObject.name + "' did not specify a command to run!", gameObject);
        }


        /// <summary>
        /// Cache of the command keys; it is recomputed only while empty, so keys added to the list
        /// later are not reflected.
        /// </summary>
        string[] _cachedCommandNames;

        /// <summary>
        /// Returns the list of names of the commands to be executed by this event.
        /// </summary>
        public string[] Commands
        {
            get
            {
                if (_commandList == null)
                {
                    _commandList = CreateCommandList();
                }

                if (!_cachedCommandNames.IsNullOrEmpty())
                {
                    return _cachedCommandNames;
                }

                _cachedCommandNames = _commandList.Keys.ToArray();
                return _cachedCommandNames;
            }
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
        }



        /// <summary>
        /// The default list has the single entry "None" mapped to a NullObjectCommand with no
        /// target. An override that omits that key makes "None" fail IsCommandValid.
        /// </summary>
        protected virtual Dictionary<string, ICommand> CreateCommandList()
        {
            return new Dictionary<string, ICommand>()
                {
                    {CommandAttribute.DefaultCommandName, new NullObjectCommand(null)}
                };
        }

        /// <summary>
        /// Returns whether or not the current command list contains the specified key.
        /// </summary>
        public bool IsCommandValid(string commandName, bool willError = false)
        {
            // Checks the handler's selected _runCommand; willError only controls whether a failure
            // is logged.
            if (string.IsNullOrEmpty(_runCommand))
            {
                Log.ErrorIf("Command", willError, "No command was specified for the command handler '" + GetType()+"'!");
                return false;
            }
            if (!CommandList.ContainsKey(_runCommand))
            {
                Log.ErrorIf("Command", willError, "Command did not exist '"+_runCommand+"'");
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// This is what should be assigned to the UnityEvents on the GameObjects.
        /// </summary>
        public override void Run()
        {
            // An invalid key stops here, and RunInternal is then not called either.
            if (!IsCommandValid(_runCommand, true))
                return;
            
            var command = CommandList[_runCommand];

            // PreRun runs before the command so that a command built without a target falls back
            // to this handler's GameObject and logs against this handler.
            var nest = command as INestedCommand;
            if (nest != null)
            {
                nest.PreRun(this);
            }

            // Skipping the case where the command is this handler prevents Run from calling itself
            // endlessly.
            if (!ReferenceEquals(command, this))
            {
                command.Run();
            }

            // The subclass hook runs after the command, for both Run overloads.
            RunInternal();
        }

        public override void Run(GameObject gameObject)
        {
            if (!IsCommandValid(_runCommand, true))
                return;

            var command = CommandList[_runCommand];

            var nest = command as INestedCommand;
            if (nest != null)
            {
                nest.PreRun(this);
            }

            // The triggering object goes to triggerable commands as their context. Other commands
            // ignore it.
            InvokeCommand(command, gameObject);

            RunInternal();
        }

        protected void InvokeCommand(ICommand command, GameObject context)
        {
            var triggerable = command as ITriggerCommand;
            if (triggerable != null)
            {
                // A null context is logged but still passed on. AbstractTriggerableCommand then
                // stores null as its target, and its CanRun returns false.
                Log.ErrorIf("Command", context == null, "Invoking triggerable command without its context!", gameObject);
                if (!ReferenceEquals(command, this))
                {
                    triggerable.Run(context);
                }
            }
            else
            {
                // Non-triggerable commands run without context, guarded against self-invocation
                // like Run.
                if (!ReferenceEquals(command, this))
                {
                    command.Run();
                }
            }
        }

        protected virtual void RunInternal()
        {
        }
    }
}
