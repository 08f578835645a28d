/*
 * A rule that holds an event condition plus related activity and scene names, and passes the
 * rule's preprocess and process steps on to the condition.
 */
using PRIBEVAN;
using UnityEngine;
using PRIBEVAN.Storage;
using PRIBEVAN.Events;


namespace Lantaro.MyChild
{
    class WaitForCondition : AbstractRule, IWaitForCondition
    {
        public EventCondition Condition { get; private set; }

        public string RelatedActivityName { get; private set; }

        public string RelatedSceneName { get; private set; }

        protected override void OnPreProcess()
        {
            base.OnPreProcess();
            // Defaults are filled before the condition's own preprocess, which needs an instance;
            // RelatedSceneName gets no default.
            if (Condition == null) Condition = new EventCondition();
            if (string.IsNullOrEmpty(RelatedActivityName)) RelatedActivityName = "NotSet";
            Condition.PreProcess();
        }
        protected override void OnProcess()
        {
            base.OnProcess();
            if (Condition != null) Condition.Process();
        }
    }
}
