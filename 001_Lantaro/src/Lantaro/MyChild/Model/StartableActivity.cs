/*
 * Prompt activity with start and stop macro lists and an AutoStart flag; Start and Stop do nothing
 * here, and subclasses override them.
 */
using PRIBEVAN;
using Model;
using Newtonsoft.Json;
using Lantaro.MyChild;
using System.Collections.Generic;

namespace Lantaro.MyChild.Model {
    public class StartableActivity : PromptActivity {

        [JsonProperty]
        public List<string> OnStartMacros { get; private set; }

        [JsonProperty]
        public List<string> OnStopMacros { get; private set; }

        [JsonProperty]
        public bool AutoStart { get; private set; }

        /// <summary>
        /// Sets only this class's fields; inherited fields are set through the base FillValues
        /// methods.
        /// </summary>
        public static void FillValues(StartableActivity startableActivity, List<string> startMacros, List<string> stopMacros, bool autoStart) {
            startableActivity.OnStartMacros = startMacros;
            startableActivity.OnStopMacros = stopMacros;
            startableActivity.AutoStart = autoStart;
        }

        public virtual void Start(ActivityService.MandatoryActivity param = null) {
        }

        public virtual void Stop() {
        }

        /// <summary>
        /// Missing macro lists become empty so subclasses can pass them on without null checks.
        /// </summary>
        protected override void OnInitialise() {
            base.OnInitialise();
            if (OnStartMacros == null) {
                OnStartMacros = new List<string>();
            }
            if (OnStopMacros == null) {
                OnStopMacros = new List<string>();
            }
        }
    }
}
