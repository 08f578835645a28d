/*
 * Data model for an activity rule read from JSON: navigation target, tutorial notification, macros
 * to run, cost, labels and restrictions. OnInitialise replaces missing values with defaults so
 * later code can use the lists without null checks. Prepare sets up navigation and the tutorial,
 * and Run marks the activity as run and hands RunMacros to ActivityService.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Storage;
using Model;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model {
    [DataModel]
    public class Activity : AbstractRule, IProgress, IRun, Partner.ILabelled {

        [JsonProperty]
        public string Navigation { get; protected set; }

        [JsonProperty("TutorialNotification")]
        public string Tutorial { get; protected set; }

        [JsonProperty]
        public List<string> RunMacros { get; protected set; }

        [JsonProperty]
        public int Cost { get; protected set; }

        [JsonProperty("Labels")]
        public List<string> _labels { get; protected set; }

        [JsonIgnore]
        private List<string> _labelList;

        [JsonIgnore]
        public IEnumerable<string> Labels { get { return _labels; } }

        /// <summary>
        /// LabelList copies _labels on first read and caches that copy, so later changes to _labels
        /// are not reflected; reading it while _labels is null throws.
        /// </summary>
        [JsonIgnore]
        public List<string> LabelList {
            get {
                if (_labelList == null)
                    _labelList = _labels.ToList();
                return _labelList;
            }
        }


        [JsonProperty("SharedLabels")]
        public List<string> SharedCostWithLabel { get; protected set; }

        [JsonProperty]
        public List<string> Restrictions { get; protected set; }

        [JsonProperty]
        public bool IsRunning { get; set; }

        [JsonProperty]
        public bool HasRun { get; set; }


        /// <summary>
        /// Assigns fields without the defaults OnInitialise applies, so null lists passed here
        /// remain null until OnInitialise replaces them.
        /// </summary>
        public static void FillValues(Activity activity, string name, string navigation, string tutorial, List<string> runMacros, int cost, List<string> labels, List<string> sharedLabels, List<string> restrictions) {
            activity.Name = name;
            activity.Navigation = navigation;
            activity.Tutorial = tutorial;
            activity.RunMacros = runMacros;
            activity.Cost = cost;
            activity._labels = labels;
            activity.SharedCostWithLabel = sharedLabels;
            activity.Restrictions = restrictions;
        }

        protected override void OnInitialise() {
            base.OnInitialise();

            // Negative costs are clamped to zero, e.g. -3 becomes 0.
            if (Cost <= 0) {
                Cost = 0;
            }

            if (string.IsNullOrEmpty(Name)) {
                Name = "DummyName";
            }
            if (_labels == null) {
                _labels = new List<string>();
            }
            if (SharedCostWithLabel == null) {
                SharedCostWithLabel = new List<string>();
            }
            if (Restrictions == null) {
                Restrictions = new List<string>();
            }
            if (Navigation == null) {
                Navigation = string.Empty;
            }
            if (Tutorial == null) {
                Tutorial = string.Empty;
            }
            if (RunMacros == null) {
                RunMacros = new List<string>();
            }
        }


        protected override void OnPostProcess() {
            base.OnPostProcess();
        }


        public virtual void Prepare() {
            if (!string.IsNullOrEmpty(Navigation)) {
                // A missing navigation only logs an error; a found one is unlocked when the
                // current place differs from its scene, and its scene name goes into
                // Navigation/NavigateTo.
                Navigation nav = GameRules.GetAs<INavigation, Navigation>(Navigation, true);
                if (nav == null) {
                    Debug.LogError("Unable to find navigation with name " + Navigation + " for activity " + Name);
                } else {
                    if (GameTimeService.Instance.Place != nav.SceneName) {
                        nav.Unlock();
                    }
                    GlobalProperties.Set<string>("Navigation/NavigateTo", nav.SceneName);
                }
            }

            // The tutorial is queued only before the first Run, since Run sets HasRun.
            if (!HasRun && !string.IsNullOrEmpty(Tutorial)) {
                Game.Find<UpperPanel>().QueueNotification<TutorialNotification>(Tutorial);
            }

            // The activity named ApplyBandage also fires the bandage panel event.
            if (Name == "ApplyBandage") {
                PRIBEVAN.GameEventService.Fire("UIPanel/ShowBandaidPanel", ActivityService.Instance);
            }
        }


        public virtual float GetProgress() {
            return 0f;
        }


        /// <summary>
        /// HasRun is set before the macros run, so a macro that reads it already sees true.
        /// </summary>
        public virtual void Run() {
            HasRun = true;
            ActivityService.Instance.FoundAndRunMacros(RunMacros);
        }
    }
}
