/*
 * Startable activity that runs its start macros and then runs the NavigationActivity named by
 * JumpToNav through ActivityService; Stop runs the stop macros.
 */
using PRIBEVAN;
using Newtonsoft.Json;
using Lantaro.MyChild;

namespace Lantaro.MyChild.Model {
    public class StartableJumpNavActivity : StartableActivity {

        [JsonProperty]
        public string JumpToNav { get; private set; }

        public static void FillValues(StartableJumpNavActivity jumpNavActivity, string jumpToNav) {
            jumpNavActivity.JumpToNav = jumpToNav;
        }

        public override void Start(ActivityService.MandatoryActivity param = null) {
            ActivityService.Instance.FoundAndRunMacros(OnStartMacros);
            NavigationActivity navAct = GameRules.GetAs<Activity, NavigationActivity>(JumpToNav, true);
            // If JumpToNav doesn't resolve to a NavigationActivity, the start macros have already
            // run, but only an error is logged and nothing else starts.
            if (navAct == null) {
                Log.Error("Activity", "Invalid navigation for field JumpToNav with value \"" + JumpToNav + "\" in activity " + Name);
                return;
            }
            ActivityService.Instance.RunActivity(navAct.Name);
        }

        public override void Stop() {
            ActivityService.Instance.FoundAndRunMacros(OnStopMacros);
        }
    }
}
