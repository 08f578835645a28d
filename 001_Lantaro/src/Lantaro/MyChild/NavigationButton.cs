using System;
using Audio;
using PRIBEVAN;
using PRIBEVAN.Storage;
using PRIBEVAN.Utils;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Represents a button used to navigate to an activity. Using the activityRule to check if the activity can be played
    /// the button automatically disables and enables itself depending on a number of things.
    /// </summary>
    public class NavigationButton : RestrictedAbstractButton
    {
        /// <summary>
        /// Scene that the button will navigate to when pressed.
        /// </summary>
        public string NavigateToScene
        {
            get
            {
                return _scene;
            }
        }
        /// <summary>
        /// FormerlySerializedAs keeps scene values saved under the field name _navigateToScene.
        /// </summary>
        [Scene]
        [FormerlySerializedAs("_navigateToScene")]
        [SerializeField]
        private string _scene;
        /// <summary>
        /// Key to navigation activity rule
        /// </summary>
        [Activity(typeof(NavigationActivity), false)][SerializeField]
        private string activityRule;
        
        #region old
        private string _navigationRule;
        #endregion
        
        // Cached stuff.
        [SerializeField]
        private Interactable _interactable;

        public UnityEvent OnValidPress;

		private bool _previousInteractable = false;

        /// <summary>
        /// Standard time peridos when the button can be interacted with.
        /// </summary>
        [SerializeField][EnumFlag]
        private PRIBEVAN.GameTime.TimeOfDayPeriod _standardOpenPeriods;

        /// <summary>
        /// The panel that the button is situated in. This is needed for navigation
        /// to know which menu to open on top of, including the correct game text type.
        /// </summary>
        private string _rootSceneName;

        // Cache!
        private Activity _activity;
        private Navigation _navigation;
        private String _sceneName;

        // Analytics
        public UnityEvent OnCorrectScene;
        public UnityEvent OnIncorrectScene;
        // Audio Event
        [AudioEvent, SerializeField] private string OnValidRoomAudio = "SFX/RoomChoice";
        [AudioEvent, SerializeField] private string OnInvalidRoomAudio = "SFX/RoomDeny";

        void InitialiseNavigation()
        {
            // Uses the Inspector reference when assigned and falls back to a component lookup.
            if (_interactable == null) _interactable = GetComponent<Interactable>();
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            InitialiseNavigation();
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            // Failed setup disables the component, so it gets no further Unity updates.
            if (!SetupVariables())
            {
                Log.Error("NavigationButton", "Unable to properly set up variables in " + this.gameObject.name, gameObject);
                enabled = false;
                return;
            }
            if (_interactable != null) _previousInteractable = _interactable.IsInteractable();
        }

        public bool SetState(ButtonState state)
        {
            switch (state)
            {
                // Active and Denied both keep the panel interactable; Disabled and Inactive both
                // block it.
                case ButtonState.Active:
                    _panel.CanvasGroup.interactable = true;
                    break;
                case ButtonState.Denied:
                    _panel.CanvasGroup.interactable = true;
                    break;
                case ButtonState.Disabled:
                    _panel.CanvasGroup.interactable = false;
                    break;
                case ButtonState.Inactive:
                    _panel.CanvasGroup.interactable = false;
                    break;
                // Unhandled states leave interactability unchanged and return false.
                default:
                    Log.Error("UI", "Failed to change the button's state. State was not handled " + state + "'", null);
                    return false;
            }
            return true;
        }
        bool CurrentState()
        {
            return _panel.CanvasGroup.interactable;
        }

        protected override void OnReset()
        {
            base.OnReset();
            InitialiseNavigation();
        }

        private bool SetupVariables()
        {
            MultiScenePanel panel = GetComponentInParent<MultiScenePanel>();
            if (panel != null)
            {
                // Without a parent MultiScenePanel, _rootSceneName stays unset.
                _rootSceneName = panel.GameObjectName;
            }

            if (string.IsNullOrEmpty(activityRule))
            {
                Log.Error("NavigationButton", "No activity rule defined in " + this.gameObject.name, this.gameObject);
                return false;
            }
            // The missing-button case returns without logging, unlike the missing-rule case.
            if (_button == null)
            {
                return false;
            }

            if (_activity == null)
                _activity = GameRules<MyChildRules>.Get<Activity>(activityRule, false);
            if (_navigation == null)
                _navigation = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(_activity.Navigation, true);
            _sceneName = _navigation.SceneName;
            RemoveNavigationListeners();
            _navigation.OnLock.AddListener(OnNavigationLock);
            _navigation.OnUnlock.AddListener(OnNavigationUnlock);
            // The starting state comes from the current lock state; the lock and unlock events
            // keep it in step afterwards.
            _panel.CanvasGroup.interactable = _navigation.IsUnlocked();

            return true;
        }
        /// <summary>
        /// The navigation rule outlives the room's scene, so its listeners go with the button.
        /// </summary>
        private void OnDestroy()
        {
            if (_navigation != null)
            {
                _navigation.OnLock.RemoveListener(OnNavigationLock);
                _navigation.OnUnlock.RemoveListener(OnNavigationUnlock);
            }
        }
        private void OnNavigationLock(INavigation arg0)
        {
            _panel.CanvasGroup.interactable = false;
        }
        private void OnNavigationUnlock(INavigation arg0)
        {
            _panel.CanvasGroup.interactable = true;
        }
        private void RemoveNavigationListeners()
        {
            _navigation.OnLock.RemoveListener(OnNavigationLock);
            _navigation.OnUnlock.RemoveListener(OnNavigationUnlock);
        }

        public void OnClick()
        {
            Run();
        }
        public override void Run()
        {
            // A valid press runs the activity, then raises OnValidPress, then plays the choice
            // sound. A refused press only plays the deny sound.
            if (CanRun())
            {
                
                // Navigation is between two scenes so A is always ROOM or FORCE OPEN if common areas.
                ActivityService.Instance.RunActivity(activityRule);
                
                OnValidPress.Invoke();

                AudioManager.Controller.PlayAudioEvent(OnValidRoomAudio);
            }
            else
            {   
                AudioManager.Controller.PlayAudioEvent(OnInvalidRoomAudio);
            }
        }
        public bool CanInteract()
        {
            return _interactable.IsInteractable();
        }

        /// <summary>
        /// Determines if the user can navigate to the activity based on its activity rule.
        /// Activity rule sees if the current game data service has all the needed data
        /// for the activity.
        /// </summary>
        public override bool CanRun()
        {
            // We can navigate if the activity can be run, and if no navigation restrictions are present.
            if(ActivityService.Instance.CanRunActivity(activityRule))
                return base.CanRun();

            return false;
        }

        public void ChangeNavigation(string eventName, string iconResource)
        {
            Log.Error("Game", "NOT IMPLEMENTED!", null);
        }
    }
}
