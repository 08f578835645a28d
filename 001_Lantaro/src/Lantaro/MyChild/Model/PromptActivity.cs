/*
 * Activity carrying blocked-access names and keyed prompt dialogue and notification maps read from
 * JSON. OnInitialise makes sure the collections exist, OnPreProcess adds a "Default" entry to both
 * maps, and OnPostProcess checks the navigation reference and prunes leave blocks that point at a
 * different room.
 */
using System;
using System.Collections.Generic;
using PRIBEVAN;
using Model;
using Newtonsoft.Json;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild.Model {
    public class PromptActivity : Activity {

        [JsonProperty("blockedAccess")]
        public List<string> BlockedAccess { get; protected set; }

        [JsonProperty("promptDialogue")]
        public Dictionary<string, string> PromptDialogue { get; protected set; }

        [JsonProperty("promptNotification")]
        public Dictionary<string, string> PromptNotification { get; protected set; }

        public static void FillValues(PromptActivity promptActivity, List<string> blockedAccess, Dictionary<string, string> promptDialogue, Dictionary<string, string> promptNotification) {
            promptActivity.BlockedAccess = blockedAccess;
            promptActivity.PromptDialogue = promptDialogue;
            promptActivity.PromptNotification = promptNotification;
        }

        protected override void OnPreProcess() {
            base.OnPreProcess();
            // An existing Default entry is kept; only a missing one is added, e.g. a map holding
            // only Happy gains Default mapped to DefaultDialogue.
            if (!PromptDialogue.ContainsKey("Default")) {
                PromptDialogue.Add("Default", "DefaultDialogue");
            }
            if (!PromptNotification.ContainsKey("Default")) {
                PromptNotification.Add("Default", "DefaultNotification");
            }
        }


        protected override void OnPostProcess() {
            base.OnPostProcess();

            if (!string.IsNullOrEmpty(Navigation) &&
                !GameRules.Contains<INavigation>(Navigation)) {
                Log.Error("Unable to find navigation " + Navigation + " for activity " + Name);
            }

            // Block checks need both a non-empty BlockedAccess list and a navigation name.
            if (!BlockedAccess.IsNullOrEmpty() && !string.IsNullOrEmpty(Navigation)) {
                VerifyLeaveRoomBlockCorrespondsActivityNavigation();
            }
        }

        /// <summary>
        /// Only entries containing "Leave" are checked. One that isn't the navigation's
        /// LeaveRoomName is logged and removed, and i is decremented so the entry that shifts into
        /// slot i is not skipped. Example: [LeaveA, Door, LeaveB] with LeaveRoomName LeaveA removes
        /// LeaveB and leaves Door alone.
        /// </summary>
        private void VerifyLeaveRoomBlockCorrespondsActivityNavigation() {
            for (int i = 0; i < BlockedAccess.Count; i++) {
                if (!BlockedAccess[i].Contains("Leave")) {
                    continue;
                }
                if (!GameRules.Contains<INavigation>(Navigation)) {
                    Log.Error("Unable to find navigation " + Navigation + " for activity " + Name);
                } else {
                    Navigation nav = GameRules.GetAs<INavigation, Navigation>(Navigation, true);
                    if (BlockedAccess[i] == nav.LeaveRoomName) {
                        continue;
                    } else {
                        Log.Error("Activity " + Name + " can't have " + BlockedAccess[i] + " as navigation block since it's connected to another rooom");
                        BlockedAccess.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        protected override void OnInitialise() {
            base.OnInitialise();

            if (BlockedAccess == null) {
                BlockedAccess = new List<string>();
            }
            if (PromptDialogue == null) {
                PromptDialogue = new Dictionary<string, string>();
            }
            if (PromptNotification == null) {
                PromptNotification = new Dictionary<string, string>();
            }
        }
    }
}
