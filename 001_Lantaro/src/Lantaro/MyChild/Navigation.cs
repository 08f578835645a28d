/*
 * Defines navigation rules: named locations whose unlocked state lives in a global boolean
 * property. Each rule can have a parent navigation, a scene under "Locations/", ambient sounds and
 * macro lists. Unlock climbs the parent chain, and IsUnlocked requires this rule and every
 * ancestor to be unlocked. Lock touches only this rule and runs lock macros when the player is
 * inside it. ChangeToNavigation loads the scene through the "Art" scene root if needed, then runs
 * RunMacros and switches screen; a static coroutine field allows one switch at a time across all
 * navigations.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Newtonsoft.Json;
using SerializeField = UnityEngine.SerializeField;

namespace Lantaro.MyChild
{
    /// <summary>
    /// A concrete non-generic subclass, so Unity can serialize the event. Listeners receive the
    /// navigation that changed.
    /// </summary>
    [Serializable]
    public class NavigationChangedEvent : UnityEvent<INavigation>
    {
        
    }
    
    public class Navigation : AbstractRule, INavigation
    {
        private GameProperty _navigationProperty;

        [JsonProperty("NavigationProperty")] public string NavigationPropertyName {get;  protected set; }

        [JsonIgnore]
        public GameProperty NavigationProperty
        {
            get
            {
                // The property is cached once the lookup returns non-null. A null result is
                // retried on the next access, and a later replacement of the global property is
                // not picked up.
                if (_navigationProperty == null)
                {
                    _navigationProperty = GlobalProperties.Instance[NavigationPropertyName];
                }

                return _navigationProperty;
            }
        }

        [JsonProperty]
        public string LeaveRoomName { get; protected set; }
        [JsonProperty("ParentNavigation")]
        public string ParentNavigationName { get; protected set; }
        [JsonIgnore]
        public INavigation ParentNavigation { get; private set; }
        [JsonProperty("AmbientSound"), SerializeField]
        public string AmbientSound { get; private set; }
        [JsonProperty("AmbientSoundEvening"), SerializeField]
        public string AmbientSoundEvening { get; private set; }
        [JsonProperty]
        public bool KeepSceneLoadedAfterLeaving;
        [JsonProperty]
        public List<string> RunMacros { get; protected set; }
        /// <summary>
        /// For a rule named "Kitchen" this is "KitchenIsUnlocked", and Create sets LeaveRoomName to
        /// "LeaveKitchen".
        /// </summary>
        [JsonIgnore]
        public string IsUnlockedPropertyName { get => Name + "IsUnlocked"; }
        [JsonProperty("SceneName"), SerializeField]
        public string SceneName { get; private set; }
        [JsonProperty, SerializeField]
        public bool IsSubRoom { get; private set; }
        [JsonProperty, SerializeField]
        public List<string> InsideOnLockMacros { get; protected set; }
        [JsonProperty, SerializeField]
        public List<string> InsideOnLockNoChildMacros { get; protected set; }
        [JsonProperty]
        public List<string> DontUnloadIfAnySceneLoaded { get; protected set; } 

        public bool AreDontUnloadConditionsMet()
        {
            // Returns false when nothing is listed. Otherwise it returns true as soon as any
            // listed navigation's scene is loaded, and false if none is.
            if (DontUnloadIfAnySceneLoaded.IsNullOrEmpty())
            {
                return false;
            }
            foreach (var navigationName in DontUnloadIfAnySceneLoaded)
            {
                var navigation = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(navigationName);
                if (navigation.IsLoaded())
                {
                    return true;
                }
            }

            return false;
        }
        
        public static Navigation Create(
            string name, 
            string sceneName, 
            string parentNavigationName, 
            bool isSubRoom, 
            bool keepSceneLoadedAfterLeaving,
            List<string> dontUnloadIfAnySceneLoaded,
            string ambientSound,
            string ambientSoundEvening,
            List<string> runMacros,
            string navigationPropertyName,
            List<string> insideOnLockMacros,
            List<string> insideOnLockNoChildMacros)
        {
            return new Navigation
            {
                Name = name,
                LeaveRoomName = "Leave" + name,
                SceneName = sceneName,
                ParentNavigationName = parentNavigationName,
                IsSubRoom = isSubRoom,
                KeepSceneLoadedAfterLeaving = keepSceneLoadedAfterLeaving,
                DontUnloadIfAnySceneLoaded = dontUnloadIfAnySceneLoaded,
                AmbientSound = ambientSound,
                AmbientSoundEvening = ambientSoundEvening,
                RunMacros = runMacros,
                NavigationPropertyName = navigationPropertyName,
                InsideOnLockMacros = insideOnLockMacros,
                InsideOnLockNoChildMacros = insideOnLockNoChildMacros
            };
        }
        
        public void Unlock()
        {
            // The parent is unlocked first, so unlocking a nested room unlocks its ancestors
            // before this property is set and this OnUnlock fires.
            if (ParentNavigation != null)
            {
                ParentNavigation.Unlock();
            }
            if (NavigationProperty != null)
            {
                NavigationProperty.Set(true);
            }
            OnUnlock.Invoke(this);
        }
        
        public void UnlockOnly()
        {
            // Unlike Unlock, this leaves parents alone, so IsUnlocked can still report false while
            // a parent is locked.
            if (NavigationProperty != null)
            {
                NavigationProperty.Set(true);
            }
            OnUnlock.Invoke(this);
        }

        public bool IsUnlocked()
        {
            // A missing property counts as locked. With a parent, both this property and the
            // parent's IsUnlocked must be true, and that check recurses up the chain.
            if (NavigationProperty == null)
            {
                return false;
            }

            if (ParentNavigation != null)
            {
                return NavigationProperty.Get<bool>() && ParentNavigation.IsUnlocked();
            }
            else 
            {
                return NavigationProperty.Get<bool>();
            }
        }

        public void Lock()
        {
            // Locking does not change the parent or any child's property. A child's IsUnlocked
            // still turns false through its parent check.
            if (NavigationProperty != null)
            {
                NavigationProperty.Set<bool>(false);
            }

            // Macros run only if the player is currently inside this navigation. The list is
            // chosen by whether ChildAwayState is Available, with Available passed as the fallback
            // value.
            if (Restrictions.Navigation.IsInsideNavigation(Name))
            {
                if (GlobalProperties.Get("ChildAwayState", AwayState.Available) == AwayState.Available)
                {
                    ActivityService.Instance.FoundAndRunMacros(InsideOnLockMacros);
                }
                else
                {
                    ActivityService.Instance.FoundAndRunMacros(InsideOnLockNoChildMacros);
                }
            }
            OnLock.Invoke(this);
        }

        public NavigationChangedEvent OnUnlock = new NavigationChangedEvent();
        public NavigationChangedEvent OnLock = new NavigationChangedEvent();

        /// <summary>
        /// Removing before adding keeps one subscription per action, so registering the same action
        /// twice still gives one call per event.
        /// </summary>
        public void RegisterOnUnlock(UnityAction<INavigation> action)
        {
            OnUnlock.RemoveListener(action);
            OnUnlock.AddListener(action);
        }

        public void RegisterOnLock(UnityAction<INavigation> action)
        {
            OnLock.RemoveListener(action);
            OnLock.AddListener(action);
        }

        protected override void OnInitialise()
        {
            base.OnInitialise();
            if (NavigationPropertyName == null)
            {
                NavigationPropertyName = string.Empty;
            }

            if (ParentNavigationName == null)
            {
                ParentNavigationName = string.Empty;
            }

            if (RunMacros == null)
            {
                RunMacros = new List<string>();
            }

            if (AmbientSound == null)
            {
                AmbientSound = string.Empty;
            }

            if (AmbientSoundEvening == null)
            {
                AmbientSoundEvening = string.Empty;
            }

            if (SceneName == null)
            {
                SceneName = string.Empty;
            }
        }

        protected override void OnPreProcess()
        {
            base.OnPreProcess();
            Log.ErrorIf("NavigationRule", string.IsNullOrEmpty(NavigationPropertyName),
                "Navigation Property Name is invalid for " + Name);
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
            Log.ErrorIf("Navigation", string.IsNullOrEmpty(NavigationPropertyName), "Navigation rule '" + Name + "' property name is null and failed to initialise properly");
            // An empty name, or a name missing from GlobalProperties, is only logged; the rule
            // stays loaded.
            Log.ErrorIf("NavigationRule", !GlobalProperties.Contains(NavigationPropertyName), "Rule " + Name + " is unable to find property " + NavigationPropertyName);
            if (!string.IsNullOrEmpty(ParentNavigationName))
            {
                // ParentNavigation stays null when no parent name is given, and Unlock and
                // IsUnlocked then treat this rule as a root.
                ParentNavigation = GameRules<MyChildRules>.Get<INavigation>(ParentNavigationName, false);
            }
        }
        
        /// <summary>
        /// Static, so it is shared by all navigations. It is non-null while a load-and-switch
        /// coroutine is running.
        /// </summary>
        private static Coroutine _loadAndSwitchNavigationCoroutine;

        public static bool IsNavigationSwitchInProgress()
        {
            return _loadAndSwitchNavigationCoroutine != null;
        }

        public void ChangeToNavigation()
        {
            if (IsNavigationSwitchInProgress())
            {
                // A request made during another switch is dropped, not queued.
                return;
            }

            if (!SceneService.IsSceneLoaded("Locations/" + SceneName))
            {
                // A scene that isn't loaded is loaded in a coroutine hosted on SceneService, which
                // runs the macros and the switch when it finishes. An already loaded scene
                // switches at once.
                _loadAndSwitchNavigationCoroutine = SceneService.Instance.StartCoroutine(LoadAndSwitchNavigation());
            }
            else
            {
                RunSceneMacroAndSwitch();
            }
        }

        public bool IsLoaded()
        {
            return SceneService.IsSceneLoaded("Locations/" + SceneName);
        }

        public void SetAsUnloaded()
        {
            SceneService.MarkSceneAsUnloaded( PRIBEVAN.Utils.SceneAttribute.GetAssetPathWithExtension("Locations/" + SceneName));
        }
        

        IEnumerator LoadAndSwitchNavigation()
        {
            var artSceneRoot = Game.Find<UISceneRoot>("Art");

            // Resets the art root's dependencies and adds this scene, then waits for them to load.
            artSceneRoot.ResetDependencies();
            artSceneRoot.AddSceneDependency("Locations/" + SceneName);
            
            yield return artSceneRoot.WaitFOrLoadDependencies();

            // Waits one more frame, then clears the static field before switching, so a later
            // ChangeToNavigation is accepted.
            yield return null;
            _loadAndSwitchNavigationCoroutine = null;
            RunSceneMacroAndSwitch();
        }

        private void RunSceneMacroAndSwitch()
        {
            ActivityService.Instance.FoundAndRunMacros(RunMacros);
            // Macros run even without a scene name; only the screen change needs one.
            if (!string.IsNullOrEmpty(SceneName))
            {
                GameManager.Instance.ChangedScreen(SceneName);
            }
        }
    }
}
