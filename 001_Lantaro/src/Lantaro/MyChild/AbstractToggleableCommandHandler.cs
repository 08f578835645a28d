/*
 * Extends the command handler so that a global property condition picks which listed command runs:
 * the selected run command when the condition holds, and the false-run command when it does not.
 * The condition is built lazily from the property name, operator and value the first time it is
 * read, and stays null while the operator is None, in which case neither branch runs. Unless the
 * chosen command name is invalid, the base RunInternal is also called afterwards. Nested commands
 * receive this handler through PreRun before they run.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild
{
    public abstract class AbstractToggleableCommandHandler : AbstractCommandHandler
    {
        /// <summary>
        /// This is the key into CommandList for the command run when the condition evaluates false,
        /// checked with IsCommandValid just like _runCommand.
        /// </summary>
        [Tooltip("Specify a command to run from the list. Commands will become available when you've set the neccessary 'Command Params' below.")]
        [Command]
        [SerializeField]
        protected string _falseRunCommand;

        [MenuMethod("Refresh")]
        [GlobalProperty]
        [SerializeField]
        string _name;
        [SerializeField]
        ConditionalOperator _condition;
        [SerializeField]
        GamePropertyConditionalValue _is;
        
        GamePropertyCondition _conditional = null;
        /// <summary>
        /// Caches the first non-null condition; while the operator is None nothing is cached, so
        /// each access checks the operator again and returns null.
        /// </summary>
        protected GamePropertyCondition Conditional
        {
            get
            {
                if (_conditional != null ) return _conditional;
                if (_condition != ConditionalOperator.None)
                {
                    _conditional = GamePropertyConditionalValue.CreateConditional(_name, _condition, _is);
                }
                return _conditional;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// An invalid name for the branch the condition selects makes the method return before the
        /// base RunInternal call, so nothing runs at all.
        /// </summary>
        public override void Run()
        {
            if (Conditional != null)
            {
                // condition check
                if (GlobalProperties.Evaluate(_name, Conditional))
                {
                    // flag if command is valid
                    if (!IsCommandValid(_runCommand))
                    {
                        return;
                    }

                    // Skips the call when the list entry is this handler itself, since running it
                    // would re-enter Run.
                    if (!ReferenceEquals(this, CommandList[_runCommand]))
                    {
                        RunInternal(CommandList[_runCommand]);
                    }
                }
                else
                {
                    // flag if command is valid
                    if (!IsCommandValid(_falseRunCommand))
                    {
                        return;
                    }

                    if (!ReferenceEquals(this, CommandList[_falseRunCommand]))
                    {
                        RunInternal(CommandList[_falseRunCommand]);
                    }
                }
            }  

            // This is also reached when Conditional is null, so with no operator set only the base
            // behaviour runs.
            RunInternal();
        }

        /// <summary>
        /// Uses the same branching as Run(), but commands implementing ITriggerCommand receive the
        /// game object, while other commands run without it.
        /// </summary>
        public override void Run(GameObject gameObject)
        {
            if (Conditional != null)
            {
                // condition check
                if (GlobalProperties.Evaluate(_name, Conditional))
                {
                    // flag if command is valid
                    if (!IsCommandValid(_runCommand))
                    {
                        return;
                    }

                    if (CommandList[_runCommand] is ITriggerCommand c)
                    {
                        if (!ReferenceEquals(this, CommandList[_runCommand]))
                        {
                            RunInternal(c, gameObject);
                        }
                    }
                    else
                    {
                        if (!ReferenceEquals(this, CommandList[_runCommand]))
                        {
                            RunInternal(CommandList[_runCommand]);
                        }
                    }
                }
                else
                {
                    // flag if command is valid
                    if (!IsCommandValid(_falseRunCommand))
                    {
                        return;
                    }

                    if (CommandList[_falseRunCommand] is ITriggerCommand c)
                    {
                        if (!ReferenceEquals(this, CommandList[_falseRunCommand]))
                        {
                            RunInternal(c, gameObject);
                        }
                    }
                    else
                    {
                        if (!ReferenceEquals(this, CommandList[_falseRunCommand]))
                        {
                            RunInternal(CommandList[_falseRunCommand]);
                        }
                    }
                }
            }

            RunInternal();
        }

        /// <summary>
        /// Passes this handler to nested commands through PreRun before calling Run on the command.
        /// </summary>
        private void RunInternal(ICommand command)
        {
            if (command is INestedCommand nested)
            {
                nested.PreRun(this);
            }

            command.Run();
        }
        private void RunInternal(ITriggerCommand command, GameObject gameObject)
        {
            if (command is INestedCommand nested)
            {
                nested.PreRun(this);
            }

            command.Run(gameObject);
        }
    }
}
