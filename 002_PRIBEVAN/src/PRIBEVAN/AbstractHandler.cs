/*
 * Base for components that hold a serialized list of commands and run them against an optional
 * target. Run and Run(GameObject) check CanRun, then pass each entry to InvokeCommand.
 * InvokeCommand prepares nested commands and chooses between a plain run and a targeted trigger
 * run. The run-mode field gates all of this and is adjusted in OnAwake.
 */
using PRIBEVAN.Commands;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace PRIBEVAN
{
    public abstract class AbstractHandler : TriggerCommandBehaviour
    {
        [HideInInspector]
        [SerializeField] private HandlerRunMode _runMode;
        [SerializeField] protected List<CommandBehaviour> Command;

        protected AbstractHandler()
        {
            
        }

        public IEnumerable<CommandBehaviour> Commands
        {
            get
            {
                return Command;
            }
        }

        /// <summary>
        /// Reports the first command's name, or an empty string when there are no commands.
        /// </summary>
        public override string Name
        {
            get
            {
                return !Command.IsNullOrEmpty() ? Command[0].Name : string.Empty;
            }
            set
            {
                throw new NotImplementedException("You can't set the Name at runtime");
            }
        }

        public virtual HandlerMessageType GetHelpTextType()
        {
            return HandlerMessageType.Info;
        }

        public virtual string GetHelpText()
        {
            return string.Empty;
        }

        /// <summary>
        /// OnlyOnAwakeOrStart is always refused, with a warning. Otherwise every bit of mode must
        /// be set in _runMode; for example, a _runMode holding ByCode plus another flag accepts
        /// ByCode on its own.
        /// </summary>
        public virtual bool CanRunInMode(HandlerRunMode mode)
        {
            if (mode == HandlerRunMode.OnlyOnAwakeOrStart)
            {
                Log.Warn("Commands", "Runnable handler can't run while '" + mode + "'");
                return false;
            }
            return (_runMode & mode) == mode;
        }

        /// <summary>
        /// Because _runMode is tested against itself, the bit test always passes, so this returns
        /// false only while _runMode is still OnlyOnAwakeOrStart.
        /// </summary>
        public virtual bool CanRun()
        {
            return CanRunInMode(_runMode);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            // Makes sure the list is never null, so Run, Name and derived handlers can index it
            // and count it.
            if (Command == null)
            {
                Command = new List<CommandBehaviour>();
            }

            if (_runMode == HandlerRunMode.OnlyOnAwakeOrStart)
            {
                _runMode = HandlerRunMode.ByCode;
            }
        }

        public override void Run()
        {
            if (!CanRun())
            {
                return;
            }

            foreach (CommandBehaviour command in Commands)
            {
                InvokeCommand(command, null);
            }
        }

        public override void Run(GameObject gameObject)
        {
            if (!CanRun())
            {
                return;
            }

            foreach (CommandBehaviour command in Commands)
            {
                InvokeCommand(command, gameObject);
            }
        }

        /// <summary>
        /// Nested commands get PreRun with this handler before the null check. With no context the
        /// command runs plainly. With a context, trigger commands receive it, and other commands
        /// still run without it.
        /// </summary>
        protected virtual void InvokeCommand(ICommand command, GameObject context = null)
        {
            INestedCommand nest = command as INestedCommand;
            if (nest != null)
            {
                nest.PreRun(this);
            }

            if (command == null)
            {
                Log.Warn("Command", "Command was null", gameObject);
                return;
            }

            if (context == null)
            {
                command.Run();
                return;
            }
            
            ITriggerCommand trigger = command as ITriggerCommand;
            if (trigger != null)
            {
                trigger.Run(context);
                return;
            }

            command.Run();
        }

        public override bool HasPredefinedTarget()
        {
            return false;
        }
    }
}
