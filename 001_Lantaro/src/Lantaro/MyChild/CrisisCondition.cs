using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    /// <summary>
    /// A crisis that costs the child hope. HopeService enters it when its conditions held for a
    /// whole day and exits it as soon as they fail; while entered it counts its HopeLost value.
    /// </summary>
    [DataModel]
    public class CrisisCondition : AbstractRule
    {
        [JsonProperty]
        public List<GamePropertyCondition> Conditions { get; protected set; }

        [JsonProperty]
        public int HopeLost { get; protected set; }

        [JsonProperty]
        public bool HasEntered { get; protected set; }

        protected override void OnInitialise()
        {
            base.OnInitialise();
            if (Conditions == null)
            {
                Conditions = new List<GamePropertyCondition>();
            }
        }

        protected override void OnProcess()
        {
            base.OnProcess();
            foreach (var condition in Conditions)
            {
                condition.Process();
            }
        }

        /// <summary>
        /// True when every condition holds; a condition on a missing property fails.
        /// </summary>
        public bool ConditionsPass()
        {
            foreach (var condition in Conditions)
            {
                if (!GlobalProperties.Evaluate(condition.Name, condition))
                {
                    return false;
                }
            }
            return true;
        }

        public void Enter()
        {
            HasEntered = true;
        }

        public void Exit()
        {
            HasEntered = false;
        }

        public int GetValue()
        {
            return HasEntered ? HopeLost : 0;
        }
    }
}
