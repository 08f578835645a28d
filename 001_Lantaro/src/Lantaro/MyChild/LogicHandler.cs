using PRIBEVAN;
using PRIBEVAN.Commands;
using System.Collections.Generic;
using UnityEngine;

namespace Lantaro.MyChild
{
    /// <summary>
    /// One-Time command that check for restrictions and run given commands based on results
    /// </summary>
    public class LogicHandler : AbstractHandler
    {
        [SerializeField]
        protected List<CommandBehaviour> FalseCommand;
        public IEnumerable<CommandBehaviour> FalseCommands { get { return FalseCommand; } }

        /// <summary> Property the rule is checking against </summary>
        [Space]
        [MenuMethod("Refresh")]
        [GlobalProperty]
        [SerializeField]
        private string _propertyName;

        /// <summary> Conditional operator the rule will run on given property </summary>
        [SerializeField]
        private ConditionalOperator _condition;
        /// <summary> Value the rule will check against for given property </summary>
        [SerializeField]
        private GamePropertyConditionalValue _is;

        /// <summary> Created condition data for good measure, don't seem necessary but can be used to streghten rules across types </summary>
        protected GamePropertyCondition _conditional = null;
        
        /// <summary>
        /// The condition is built once at start; with operator None it stays null and Run does
        /// nothing.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            if (_condition != ConditionalOperator.None)
            {
                _conditional = GamePropertyConditionalValue.CreateConditional(_propertyName, _condition, _is);
            }
        }

        /// <summary>
        /// Neither success nor false commands run without a condition, not even the base list.
        /// </summary>
        public override void Run()
        {
            if (_conditional != null)
            {
                if (GlobalProperties.Evaluate(_propertyName, _conditional))
                {
                    base.Run();
                }
                else
                {
                    // Run Fail
                    RunFailed();
                }
            }   
        }

        /// <summary>
        /// The passed object is ignored and the plain property check runs.
        /// </summary>
        public override void Run(GameObject gameObject)
        {
            Run();
        }

        protected virtual void RunFailed()
        {
            if (!CanRun()) return;
            foreach (CommandBehaviour c in FalseCommands)
            {
                InvokeCommand(c);
            }
        }
    }
}
