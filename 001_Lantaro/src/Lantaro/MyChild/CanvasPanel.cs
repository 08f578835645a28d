/*
 * Shows the child MultiScenePanel whose GameObject name equals the new value of the global "Place"
 * property and disables the others. The switch runs as a coroutine that waits one frame and then
 * until end of frame before touching panels, and ends by refreshing game registration and firing
 * "Utility/PostChangeScene". The panel that was left is destroyed according to its Navigation
 * rules: kept when marked to stay loaded, deferred into conditionalDestroyNavigations while its
 * don't-unload conditions hold, otherwise destroyed at once. Deferred entries are rechecked on
 * every later switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using PRIBEVAN;

namespace Lantaro.MyChild {
    [RequireComponent(typeof(RectTransform))]
    public class CanvasPanel : ManagedBehaviour, IChangedScreen {
        #region Variables

        [PRIBEVAN.Utils.Path("Scenes", "unity", PathType.SceneName)]
        [SerializeField]
        private string _sceneName;

        /// <summary>
        /// Panel most recently enabled by a name match; null until the first switch finds one.
        /// </summary>
        private MultiScenePanel _activePanel;

        private MultiScenePanel[] _childPanels;
        /// <summary>
        /// Starts at -1 so the first comparison with transform.childCount differs and the panel
        /// cache is built.
        /// </summary>
        private int _childCount = -1;

        /// <summary>
        /// Navigations whose panels were kept because their don't-unload conditions held; each
        /// switch retries destroying them.
        /// </summary>
        private List<Navigation> conditionalDestroyNavigations = new List<Navigation>();
        #endregion

        #region Properties and Getters
        public string SceneName { get { return _sceneName; } }
        #endregion

        #region Game Events
        protected override void OnAwake() {
            base.OnAwake();
        }
        protected override void OnRegister() {
            base.OnRegister();
            Game.Register(this, false);
        }
        protected override void OnGameLoaded() {
            base.OnGameLoaded();

            GlobalProperties.Register("Place", OnChangedScreen);

            // Every direct child GameObject is activated once at load; later switches go through
            // the panels' Enable and Disable.
            foreach (Transform panel in this.Transform) {
                panel.gameObject.SetActive(true);
            }
        }
        #endregion

        #region ChangedScreen Interface

        public void OnChangedScreen(GameProperty sceneProperty) {
            string destinationScene = sceneProperty.Get<string>();
            StartCoroutine(SwitchUI(destinationScene));
        }
        public void ChangedScreen(string screenName) {
        }

        #endregion

        #region Private methods

        private IEnumerator SwitchUI(string sceneName) {
            yield return null;

            MultiScenePanel previousPanel = _activePanel;
            // Re-entering the place that is already active clears previousPanel, so that panel is
            // neither skipped in the loop nor considered for destruction.
            if(previousPanel != null && previousPanel.name.EqualsInvariant(sceneName)) {
                previousPanel = null;
            }


            yield return new WaitForEndOfFrame();
            // Rebuilds the cache, including inactive panels, when it is missing, empty, or the
            // child count differs from _childCount.
            if(_childCount != transform.childCount || _childPanels == null || _childPanels.Length == 0) {
                _childPanels = GetComponentsInChildren<MultiScenePanel>(true);
            }

            bool hasReparentedPanels = false;

            int count = _childPanels.Length;
            // A panel named like the destination becomes active and is enabled; the previous panel
            // is skipped here and disabled after the loop; every other panel is disabled. If two
            // panels share the name, both are enabled and the later one becomes _activePanel.
            for(int i = 0; i < count; i++) {
                MultiScenePanel panel = _childPanels[i];
                if(panel.gameObject.name.EqualsInvariant(sceneName)) {
                    _activePanel = panel;
                    hasReparentedPanels = true;

                    Log.ErrorIf("UI", panel.IsComparable, "Panel '" + panel.gameObject.name + "' has a custom comparer that was not used");

                    panel.Enable();
                    
                    continue;
                }
                if(previousPanel != null && panel == previousPanel) {
                    continue;
                }
                panel.Disable();
            }

            if(previousPanel != null) {
                previousPanel.Disable();

                string previousPanelName = previousPanel.name;

                DestroyScenePanelIfConditionsAreMet (previousPanelName, previousPanel);
                
                
            }

            DestroyLeftoverScenesIfConditionsAreMet ();

            // Unity defers Destroy to the end of the frame, so waiting a frame lets the destroyed
            // panels disappear before registration is refreshed.
            yield return null;

            Game.RefreshRegister();

            GameEventService.Fire("Utility/PostChangeScene", this);
        }

        private void DestroyLeftoverScenesIfConditionsAreMet() {
            if(conditionalDestroyNavigations.IsNullOrEmpty()) {
                return;
            }
            // Walks backwards so RemoveAt does not shift entries not yet visited. The active
            // place's navigation and navigations whose conditions still hold are kept; the rest
            // have their panel destroyed, or an error logged when none matches, and are marked
            // unloaded and dropped.
            for (int i = conditionalDestroyNavigations.Count - 1; i >= 0; i--) {
                Navigation destroyNavigation = conditionalDestroyNavigations [i];
                if(_activePanel.name == destroyNavigation.Name) {
                    continue;
                }
                if(destroyNavigation.AreDontUnloadConditionsMet()) {
                    //not changing its state
                    continue;
                }
                MultiScenePanel panel = _childPanels.FindMatch (panelCandidate => panelCandidate.name == destroyNavigation.Name);
                if(panel == null) {
                    Log.Error ("Unable to delete gameobject with MultiScenePanel that corresponds to navigation " + destroyNavigation.Name);
                } else {
                    Destroy (panel.gameObject);
                }
                destroyNavigation.SetAsUnloaded ();
                conditionalDestroyNavigations.RemoveAt (i);
            }
        }

        private void DestroyScenePanelIfConditionsAreMet(string panelName,MultiScenePanel previousPanel) {
            // A panel name without a Navigation rule, a null rule, or one marked
            // KeepSceneLoadedAfterLeaving leaves the panel alive and untracked.
            if(!GameRules<MyChildRules>.Contains<INavigation>(panelName)) {
                return;
            }
            Navigation destroyNavigation = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(panelName, true);
            if(destroyNavigation == null || destroyNavigation.KeepSceneLoadedAfterLeaving) {
                return;
            }

            // While the don't-unload conditions hold the panel survives and is tracked for a later
            // retry.
            if(destroyNavigation.AreDontUnloadConditionsMet()) {
                //not changing its state
                conditionalDestroyNavigations.AddOrUpdate (destroyNavigation);
                return;
            }
            // Clears any earlier deferred entry before destroying, so the retry pass will not
            // handle this panel again.
            conditionalDestroyNavigations.Remove (destroyNavigation); 
            Destroy (previousPanel.gameObject);
            destroyNavigation.SetAsUnloaded ();
        }
        #endregion
    }
}
