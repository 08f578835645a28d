/*
 * Runs this handler when a watched activity runs: either one named activity, or, with isLabel set,
 * any activity carrying the given label. On start it registers itself with Game, and OnActivityRun
 * filters each incoming activity name before calling Run.
 */
using System;
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using Partner;

namespace Lantaro.MyChild
{
    public class ActivityRunHandler : AbstractHandler, IActivityMessage
    {
        public bool isLabel;

        [Activity(AllowNull = true), Space]
        [SerializeField, PRIBEVAN.MenuMethod("Refresh")]
        private string _activityName;

        [Label(AllowNull = true)]
        [SerializeField, PRIBEVAN.MenuMethod("Refresh")]
        private string _labelName;

        protected override void OnStart()
        {
            base.OnStart();
            Game.Register<ActivityRunHandler>(this, false);
        }

        public void OnActivityRun(string activityName)
        {
            // Label matching ignores case, whereas the name check below is an exact,
            // case-sensitive comparison.
            if (isLabel && !GameRules<MyChildRules>.Get<Activity>(activityName, false).HasLabel(_labelName, StringComparison.InvariantCultureIgnoreCase))
                return;

            if (!isLabel && _activityName != activityName)
                return;

            this.Run();
        }
    }
}
