/*
 * Hide-and-seek activity: Start picks one navigation from the grouped navigation named by
 * Navigation, publishes its name under TargetLocationPropertyName and listens for Place changes.
 * Entering the target scene runs OnFoundNavMacros and, with AutoComplete, stops the activity.
 * Entering another scene of the group runs OnWrongNavMacros. Stop removes the timeout, deactivates
 * the listener through _isActive and resets the published target.
 */
using PRIBEVAN;
using Model;
using Newtonsoft.Json;
using Lantaro.MyChild;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lantaro.MyChild.Model {
    public class RandomNavActivity : StartableActivity {

        [JsonProperty]
        public List<string> OnFoundNavMacros { get; private set; }

        [JsonProperty]
        public List<string> OnWrongNavMacros { get; private set; }

        [JsonProperty]
        public string TargetLocationPropertyName { get; private set; }

        [JsonProperty]
        public bool AutoComplete { get; private set; }

        Navigation _targetNavigation;
        /// <summary>
        /// OnPlaceUpdated ignores Place changes while this is false, which is the state after Stop.
        /// </summary>
        bool _isActive;

        public static void FillValues(RandomNavActivity randomNavActivity, List<string> foundNavMacros, List<string> wrongNavMacros, string propertyName, bool autoComplete) {
            randomNavActivity.OnFoundNavMacros = foundNavMacros;
            randomNavActivity.OnWrongNavMacros = wrongNavMacros;
            randomNavActivity.TargetLocationPropertyName = propertyName;
            randomNavActivity.AutoComplete = autoComplete;
        }

        /// <summary>
        /// Empty override, so the base navigation unlock, NavigateTo property and tutorial queueing
        /// are skipped.
        /// </summary>
        public override void Prepare() {
        }

        public override void Start(ActivityService.MandatoryActivity param = null) {
            _isActive = true;

            ActivityService.Instance.FoundAndRunMacros(OnStartMacros);
            GroupedNavigation group = GameRules.GetAs<INavigation, GroupedNavigation>(Navigation, true);
            group.Unlock();
            List<Navigation> groups = new List<Navigation>(group.Navigations);

            // Target choice, in order: a spawned item's location, a forced navigation that belongs
            // to the group, else a random group member.
            if (param != null && !string.IsNullOrEmpty(param.gameItemParam)) {
                ActivityService.Instance.FoundAndRunMacro("Spawn " + param.gameItemParam + " " + group.Name);
                // The target is whatever LastSpawnableNavigation holds after the Spawn macro runs.
                string newLoc = GlobalProperties.Get<string>("LastSpawnableNavigation", null);
                _targetNavigation = GameRules.GetAs<INavigation, Navigation>(newLoc, true);
            } else if (param != null && groups.Any(t => t.Name == param.navigationParam)) {
                _targetNavigation = GameRules.GetAs<INavigation, Navigation>(param.navigationParam, true);
                Log.Error("Activity", "Forcibly setting Hide and Seek target location to " + _targetNavigation);
            } else {
                // Int Random.Range excludes the upper bound, giving 0 to Count-1; an empty group
                // throws when indexed.
                int randomNav = Random.Range(0, groups.Count);
                string currentPlace = GameTimeService.Instance.Place;
                _targetNavigation = groups[randomNav];
                // Rerolls only when the first pick is the current place and the group has more
                // than one member; a locked first pick elsewhere is kept. Inside the loop locked
                // picks are also rejected. Once checkedNavigations reaches the group size, it logs
                // an error and keeps the last pick even if it fails the checks.
                if ((_targetNavigation.SceneName == currentPlace) && groups.Count > 1) {
                    List<Navigation> checkedNavigations = new List<Navigation>(); 
                    while (_targetNavigation.SceneName == currentPlace || !_targetNavigation.IsUnlocked()) {
                        randomNav = Random.Range(0, groups.Count);
                        _targetNavigation = groups[randomNav];
                        checkedNavigations.AddOrUpdate(_targetNavigation);
                        if (checkedNavigations.Count == groups.Count) {
                            Log.Error("Failed to find a random Hide & Seek place that was unlocked");
                            break;
                        }
                    }

                }
            }

            Debug.LogError("_targetNavigation.Name:  "+ _targetNavigation.Name);

            //Register the event to run onfounnavigation/onwrongloc and autocomplete
            GlobalProperties.Register("Place", OnPlaceUpdated);
            GlobalProperties.Set(TargetLocationPropertyName, _targetNavigation.Name);

            //Timeout timer, removed again when the activity stops.
            GameTimeService.Instance.StartTimer(60, OnTimeOut);
        }

        /// <summary>
        /// Only logs; the activity keeps running.
        /// </summary>
        private void OnTimeOut() {
            Log.Remote(Log.RemoteMessageType.error_handled, "Activity " + Name + " timed out. ",
                "DateTime was: " + GlobalProperties.Get<string>("DateTime") + "\nTimeAndPlace was "
                + GlobalProperties.Get<string>("TimeAndPlace") + "\n Remaining mandatories in period are: " + string.Join(", ", ActivityService.Instance.MandatoriesInCurrentPeriod().ToArray())
                );
            Log.Error("Activity " + Name + " has timed out, was there an issue with hide and seek?");
        }

        void OnPlaceUpdated(GameProperty place) {
            if (!_isActive) {
                return;
            }
            // A place other than the target counts as wrong only when it is another scene of the
            // same group; other places are ignored.
            if (place.Get<string>() != _targetNavigation.SceneName) {
                GroupedNavigation group = GameRules.GetAs<INavigation, GroupedNavigation>(Navigation, true);
                List<Navigation> groups = new List<Navigation>(group.Navigations);
                if (groups.Any(t => t.SceneName == place.Get<string>())) {
                    ActivityService.Instance.FoundAndRunMacros(OnWrongNavMacros);
                }
                return;
            }


            ActivityService.Instance.FoundAndRunMacros(OnFoundNavMacros);
            if (AutoComplete) {
                ActivityService.Instance.StopActivity(Name);
            }
        }

        public override void Stop() {
            GameTimeService.Instance.RemoveTimer(OnTimeOut);
            // Clearing _isActive before nulling _targetNavigation keeps OnPlaceUpdated from
            // reading a null target.
            _isActive = false;
            ActivityService.Instance.FoundAndRunMacros(OnStopMacros);
            _targetNavigation = null;
            GlobalProperties.Set<string>(TargetLocationPropertyName, "Undefined");
        }
    }
}
