/*
 * Connects the dialogue system to child, parenting and inventory state. The Settings property
 * builds the macros, text replacers and evaluators that OnAwake gives to DialogueService, and
 * OnGameLoaded registers property callbacks and the checks that decide whether dialogue may run.
 * Callbacks on Place, ChildLocation and ChildAwayState copy values into fields that IsChildPresent
 * and CanTalkToChild read, and any change to the three parenting strengths recomputes the
 * Parenting style. Static evaluator and replacer methods resolve items, labels, traits and
 * contextual text through GameRules<MyChildRules>. Save and Load move inventory contents, crafting
 * progress, acquisition order and unlocked historical pages between those rules and a GameState,
 * and screen changes move the Live2D model between panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DialogueModel;
using DG.Tweening;
using PRIBEVAN;
using Partner;
using Lantaro;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Lantaro.MyChild
{
	/// <summary>
	/// Acts as a service singleton (Instance is used by TryRunPrompt) and registers itself with
	/// Game in OnStart, so lookups through Game only find it after OnStart has run.
	/// </summary>
	public class GameManager : Service<GameManager>, IChangedScreen, IChangedDay, ISerialisable<GameState>, IPersistant
	{
		#region Parenting Statistic Strings
		/// <summary>
		/// GetParentingStatistics fills the slots in this order: {0} the current Parenting style,
		/// then the Authoritative, Hopeful and Open strengths.
		/// </summary>
		const string ParentingStatisticsFormat = "Parenting style is {0}: Authoritative - {1}, Hopeful - {2}, Open - {3}";
		#endregion

		public const int TargetFPS = 30;

        #region FineTuning
        [SerializeField]
		string _persistentID;

		public string PersistantInstanceID
		{
			get { return _persistentID; }
			set { _persistentID = value; }
		}
        #endregion
        
        #region Live2DController
        Live2DController _live2DController;
        /// <summary>
        /// Looks the controller up lazily with FindObjectOfType and caches it. While no controller
        /// exists in the scene, every read repeats the search and returns null.
        /// </summary>
        public Live2DController Live2D
        {
            get
            {
                if (_live2DController == null)
                {
                    _live2DController = FindObjectOfType<Live2DController>();
                }

                return _live2DController;
            }
        }
        #endregion

        #region StartInMenu
        public bool StartInMenu { get { return _startInMenu; } }

        [Header("Game Setup Build")]
		[SerializeField]
		bool _startInMenu;
        [Header("Game Setup Editor")]
        [SerializeField]
        bool _startInMenuEditor;
        #endregion

        #region Findables
		//Drawing findable
		private static bool _isFindableDrawingBeingShown;
		//For UI to show, while playing with the ball (without child)
		private static bool _isBallBeingPlayedWith;
        #endregion

        #region Child State
		/// <summary>
		/// Mirrors of the Place, ChildLocation and ChildAwayState global properties, kept current
		/// by the callbacks registered in OnGameLoaded and read by the dialogue restriction checks.
		/// </summary>
		[SerializeField]
        string _currentLocation;
        [SerializeField]
        string _childLocation;
        [SerializeField]
        AwayState _childAwayState;
        #endregion

        #region Fields
        /// <summary>
        /// Cached Live2DRepositioner. IsLive2DActive, FindPanelForLive2DInScene and
        /// DisconnectLive2DFromCurrentPanel each fill it from Game.Find the first time they find it
        /// null.
        /// </summary>
        Live2DRepositioner _live2DRepositioner;

        // StoryDay Naming convention
        const int LengthOfStoryDayString = 3;
        /// <summary>
        /// Day event names are built as this prefix, the day number zero-padded to
        /// LengthOfStoryDayString digits, '@', and the node name.
        /// </summary>
        const string StoryDayNamingPrefix = "Story_Day_";
        /// <summary>
        /// Prefix of the fallback event name that TryFindDayEvent uses when no event exists for the
        /// current day.
        /// </summary>
        const string GlobalPromptsFilename = "GlobalPrompts";
        #endregion

        #region Dialogue Settings
        /// <summary>
        /// Builds a new DialogueSettings on every read, so each caller gets its own copy. Changes
        /// made afterwards to DialogueService.Instance.Settings, for example by SetWaitForDialogue,
        /// do not show up in a later read of this property.
        /// </summary>
        public static DialogueSettings Settings
		{
			get
			{
				{
					DialogueSettings settings = new DialogueSettings();

					// Coroutine tags named "MAIL" and "SHOW" are handled by the mail and
					// notification tag executors.
					settings.CoroutineSettings.AddCoroutine("MAIL", new TagExecutionerMail());
					settings.CoroutineSettings.AddCoroutine("SHOW", new NotificationTagExecution());

					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("show", Macro.Panel.Show, 2));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("hide", Macro.Panel.Hide, 2, 3));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("toggle", Macro.Panel.Toggle, 2));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("fire", Macro.Event.Fire, 2));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("fireASAP", Macro.Event.FireASAP, 2));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("log", Macro.Util.Log, 3));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("add", Macro.MultiPurpose.Add, 3, 4));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("silentAdd", Macro.MultiPurpose.SilentAdd, 3, 4));
					// The "set" macro is registered as a WaitForExecutor whose predicate is true
					// only when the second argument is "Motion" (compared through
					// EqualsInvariantLower) and Live2D motions are still queued.
					// SetWaitForDialogue swaps this same registration.
					settings.MacroSettings.AddMacroExecutor(new WaitForExecutor("set",
																				Macro.Dialogue.Set,
																				(args) => args[1].EqualsInvariantLower("Motion") && Live2DController.AreMotionsQueued,
																				4, 5));
					// "ignore" accepts the macro and does nothing with its arguments.
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("ignore", args => { }, 1));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("remove", Macro.MultiPurpose.Remove, 3, 4));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("lock", Macro.Navigation.Lock, 2));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("goto", Macro.Navigation.GoTo, 2));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("unlock", Macro.Navigation.Unlock, 2));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("unlockonly", Macro.Navigation.UnlockOnly, 2));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("spawn", Macro.Spawn.SpawnItem, 3));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("despawn", Macro.Spawn.DespawnItem, 2));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("play", Macro.MultiPurpose.Play, 2, 4));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("fade", Macro.MultiPurpose.Fade, 3));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("stop", Macro.MultiPurpose.Stop, 2, 3));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("major", Macro.MultiPurpose.Major, 2));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("prompt", Macro.Event.Prompt, 2));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("break", Macro.GameItemMacro.Break, 2));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("equip", Macro.GameItemMacro.Equip, 2));
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("unequip", Macro.GameItemMacro.Unequip, 2));
					settings.MacroSettings.AddMacroExecutor(new WaitForNotificationExecutor("queue", 3));

					//Live2D Settings
					settings.MacroSettings.AddMacroExecutor(new MacroExecutor("paramDirectly", Macro.Live2D.ParamDirectly, 3));

					// The '%' replacer resolves contextual text. It also gets a reverse lookup
					// from text back to a localisation key, and a parameter getter that handles
					// "LocContext".
					var dataReplacer = new DataReplacer(DialogueGetsContextualText, GetContextualLocalisationKey);
					dataReplacer.AddParameterGetter(GetContextualParameterReplacer);
					settings.GameDataSettings.AddDataReplacer('%', dataReplacer);
					// The '&' replacer inserts the value of a global property, as produced by
					// DialogueGetsPropertyValue.
					settings.GameDataSettings.AddDataReplacer('&', DialogueGetsPropertyValue);

					// Evaluator Settings
					settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasItem",
																				  HasItems,
																				  expectedParameterCount: 1));
					// The singular and plural names share one handler; only the parameter settings
					// passed to DialogueEvaluator differ.
					settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasItems",
																				  HasItems,
																				  expectedParameterCount: 1,
																				  infiniteParameterMaxIndex: 5));
					// The "Any" evaluators succeed when at least one parameter matches, while
					// HasItem(s), HasLabel(s) and HasBuff(s) require every parameter to match.
					settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasAnyItem",
																				  HasAnyItems,
																				  expectedParameterCount: 2,
																				  infiniteParameterMaxIndex: 5));
					settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasLabel",
																				  HasLabels,
																				  expectedParameterCount: 1));
					settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasLabels",
																				  HasLabels,
																				  expectedParameterCount: 1,
																				  infiniteParameterMaxIndex: 5));
					settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasAnyLabel",
																				  HasAnyLabel,
																				  expectedParameterCount: 2,
																				  infiniteParameterMaxIndex: 5));
					settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasBuff",
																				  HasTrait,
																				  expectedParameterCount: 1));
					settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasBuffs",
																				  HasTrait,
																				  expectedParameterCount: 1,
																				  infiniteParameterMaxIndex: 5));
					settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasAnyBuff",
																				  HasAnyTrait,
																				  expectedParameterCount: 2,
																				  infiniteParameterMaxIndex: 5));
					// HasTime and HasWorkroomWork ignore the evaluator's parameters and read game
					// state directly.
					settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasTime",
																				HasTime));
					settings.EvaluatorSettings.AddEvaluator(new DialogueEvaluator("HasWorkroomWork",
																				  HasWorkroomWork));

					return settings;
				}
			}
		}
		#endregion

		#region StaleStatForTutorial
		/// <summary>
		/// Each of these helpers reports whether the given property HasValue of the named AwayState
		/// or InteractionState.
		/// </summary>
		public bool IsChildAwayStateIll(GameProperty property)
		{
			return property.HasValue(AwayState.Ill);
        }
        #endregion
        #region StaleStatForTutorial
        public bool IsChildAwayStateAvailable(GameProperty property)
		{
			return property.HasValue(AwayState.Available);
        }
        #endregion
        #region StaleStatForTutorial
        public bool IsChildInteractionStateSleeping(GameProperty property)
		{
			return property.HasValue(InteractionState.Sleeping);
        }
        #endregion
        #region FineTuning
        /// <summary>
        /// Swaps the "set" macro on the live DialogueService settings. True restores the waiting
        /// executor that holds Motion sets while Live2D motions are queued; false installs a plain
        /// executor that runs at once.
        /// </summary>
        public void SetWaitForDialogue(bool value)
		{
			var settings = DialogueService.Instance.Settings;

			if (value)
			{
				settings.MacroSettings.ReplaceMacroExecutor(new WaitForExecutor("set",
																				Macro.Dialogue.Set,
																				(args) => args[1].EqualsInvariantLower("Motion") && Live2DController.AreMotionsQueued,
																				4, 5));
			}
			else
			{
				settings.MacroSettings.ReplaceMacroExecutor(new MacroExecutor("set",
																			  Macro.Dialogue.Set,
																			  4, 5));
			}
		}
        #endregion

		#region Initialisation
		/// <summary>
		/// The dialogue settings are assigned here, in Awake, so that macros, replacers and
		/// evaluators are in place before OnGameLoaded adds restrictions to the same service.
		/// </summary>
		protected override void OnAwake()
		{
			base.OnAwake();

			DialogueService.Instance.Settings = Settings;
		}

		protected override void OnGameLoaded()
		{
			// When only one scene is loaded, the method logs an error and returns before any
			// callbacks, defaults or dialogue restrictions are registered.
			if (SceneManager.sceneCount == 1)
			{
				Log.Error("Game", "No scenes are loaded except the game manager - this is expected to be in an empty gamelogic scene");
				return;
			}

			Game.Find<SceneLoader>().RegisterForPreAutoSaveEvent(OnAutoSave);

			SetupLive2D();

			// The three strengths are created together, and only when "Authoritative" is missing.
			// Values already present, for example from a loaded save, are kept.
			if(!GlobalProperties.Has("Authoritative"))
			{
				GlobalProperties.Set("Authoritative", 0f, true);
				GlobalProperties.Set("Open", 0f, true);
				GlobalProperties.Set("Hopeful", 0f, true);
			}

			// A change to any one of the three strengths reruns RegisterOnParentingStrengthChange,
			// which recomputes the "Parenting" property from all three.
			GlobalProperties.Register("Authoritative", RegisterOnParentingStrengthChange);
			GlobalProperties.Register("Open", RegisterOnParentingStrengthChange);
			GlobalProperties.Register("Hopeful", RegisterOnParentingStrengthChange);

			GlobalProperties.Register("Place", OnPlaceChanged);
			// ChildLocation is set to "LivingRoom" on every game load, before its change callback
			// is registered.
			GlobalProperties.Set("ChildLocation", "LivingRoom", true);
			GlobalProperties.Register("ChildLocation", OnChildLocationChanged);
			GlobalProperties.Register("ChildAwayState", OnChildAwayStateChanged);
			
			GlobalProperties.Register("Chapter", (property) => 
			{
				// Because contextual text keys are cached, a change in chapter will invalidate the cache
				Dialogue.ClearStatistics();
			});

			// Adds seven parameterless checks to the service's restrictions. CanDialogueRun
			// combines only the first four of them.
			DialogueService.Instance.restrictions.Add(IsLive2DActive);
			DialogueService.Instance.restrictions.Add(IsChildPresent);
			DialogueService.Instance.restrictions.Add(CanTalkToChild);
			DialogueService.Instance.restrictions.Add(IsChildPassive);
			DialogueService.Instance.restrictions.Add(IsNavigationNotDynamicallyLoading);
			DialogueService.Instance.restrictions.Add(NotShowingDrawing);
			DialogueService.Instance.restrictions.Add(NotPlayingWithBall);
		}
		#endregion

		#region Findables
		//Drawing findable
		public static void SetIsFindableDrawingBeingShown(bool value)
		{
			// Static flag shared by every instance. NotShowingDrawing reads it to keep dialogue
			// from running while the drawing findable is shown.
			_isFindableDrawingBeingShown = value;
		}
		public static bool IsFindableDrawingBeingShown()
		{
			return _isFindableDrawingBeingShown;
		}
		public static void SetIsBallBeingPlayedWith(bool value)
		{
			// Static flag read by NotPlayingWithBall to keep dialogue from running while the ball
			// is being played with.
			_isBallBeingPlayedWith = value;
		}
		public static bool IsBallBeingPlayedWith()
		{
			return _isBallBeingPlayedWith;
		}
		#endregion

		#region Child State
		/// <summary>
		/// Passes only while Navigation reports no screen switch in progress.
		/// </summary>
		bool IsNavigationNotDynamicallyLoading()
		{
			return !Navigation.IsNavigationSwitchInProgress();
		}
		bool NotPlayingWithBall()
		{
			return !IsBallBeingPlayedWith();
		}
		bool NotShowingDrawing()
		{
			return !IsFindableDrawingBeingShown();
		}
		/// <summary>
		/// Combines the Live2D, presence, away-state and passivity checks. It does not include the
		/// navigation, drawing or ball checks registered as restrictions.
		/// </summary>
		public bool CanDialogueRun()
		{
			return IsLive2DActive() && IsChildPresent() && CanTalkToChild() && IsChildPassive();
		}

        /// <summary>
        /// Keeps _currentLocation equal to the "Place" property so IsChildPresent can compare it
        /// with the child's location.
        /// </summary>
        void OnPlaceChanged(GameProperty place)
        {
			_currentLocation = place.Get<string>();
        }

		void OnChildLocationChanged(GameProperty childLocation)
		{
			_childLocation = childLocation.Get<string>();
		}

		void OnChildAwayStateChanged(GameProperty childAwayState)
		{
			_childAwayState = childAwayState.Get<AwayState>();
		}

		/// <summary>
		/// Always returns true, so as a restriction it never stops dialogue.
		/// </summary>
		public bool IsChildPassive()
        {
			return true;
        }

		/// <summary>
		/// Reports true only when a repositioner, its current panel and that panel's CanvasGroup
		/// all exist, the group's alpha is above 0.95, and the panel's GameObject is active in the
		/// hierarchy. A panel that is still fading in with alpha 0.9 therefore counts as inactive.
		/// </summary>
		public bool IsLive2DActive()
        {
            if(_live2DRepositioner == null)
            {
                _live2DRepositioner = Game.Find<Live2DRepositioner>();
            }
            
            if(_live2DRepositioner == null || _live2DRepositioner.CurrentLive2DPanel == null || _live2DRepositioner.CurrentLive2DPanel.CanvasGroup == null)
            {
                return false;
            }
            
            bool hasAlpha = false,
                 isVisible = true;
            
            if(_live2DRepositioner.CurrentLive2DPanel.CanvasGroup.alpha > 0.95f)
            {
                hasAlpha = true;
            }
            
            if(!_live2DRepositioner.CurrentLive2DPanel.gameObject.activeInHierarchy)
            {
                isVisible = false;
            }
            
            return (hasAlpha && isVisible);
        }

		/// <summary>
		/// The child counts as present when the cached child location equals the cached current
		/// place, using ordinary string equality. For example, "LivingRoom" and "Kitchen" give
		/// false.
		/// </summary>
		public bool IsChildPresent()
        {
			bool result = true;
			if(_childLocation != _currentLocation)
            {
				result = false;
            }
			return result;
        }

		/// <summary>
		/// Talking is blocked only for the HideAndSeek, UnderBed, PlayingWithFriends and School
		/// away states; every other AwayState value allows it.
		/// </summary>
		public bool CanTalkToChild()
        {
			bool result = (_childAwayState != AwayState.HideAndSeek)
				&& (_childAwayState != AwayState.UnderBed)
				&& (_childAwayState != AwayState.PlayingWithFriends)
				&& (_childAwayState != AwayState.School);
			return result;
        }

		/// <summary>
		/// True while ActivityService reports at least one free minor period after mandatory
		/// activities are counted.
		/// </summary>
		public static bool HasTime(DialogueEvaluator evaluator)
        {
			return ActivityService.Instance.MinorPeriodsFreeExcludingMandatoryActivities > 0;
        }

        /// <summary>
        /// Reads the "DocumentsInventory" rule. If it is missing or is not a DocumentInventory, the
        /// cast yields null and the result is false; otherwise the result is whether any document
        /// with a due date is held.
        /// </summary>
        public static bool HasWorkroomWork(DialogueEvaluator evaluator)
        {
			DocumentInventory inventory = GameRules<MyChildRules>.Get<GameInventory>("DocumentsInventory") as DocumentInventory;
			return inventory != null && inventory.HaveDueDateDocuments();
		}

		/// <summary>
		/// Looks up the day setup for startDate and returns false if there is none. On success it
		/// optionally runs the day's direct start macros before telling GameTimeService to move to
		/// that day.
		/// </summary>
		public bool StartAtSpecificDay(int startDate, bool useDirectStartMacros, bool loadDayConfig = false)
        {
			DayConfig dayConfig;
			Chapter chapter;
			if (GameTimeService.Instance.TryGetDaySetup(startDate, out dayConfig, out chapter))
            {
				if (useDirectStartMacros)
					dayConfig.TryRunDirectStartMacros();
				
				GameTimeService.Instance.UpdateDate(dayConfig.Day, loadDayConfig);
				return true;
			}

			return false;
        }

		/// <summary>
		/// An evaluator subject is in context when the global property named by subjectID holds a
		/// non-empty string.
		/// </summary>
		public static bool IsEvaluatorInContext(string subjectID)
		{
			string contentKey = GlobalProperties.Get(subjectID, default(string));
			return !string.IsNullOrEmpty(contentKey);
        }

        /// <summary>
        /// Reads the content key stored in the global property named by subjectID and resolves it
        /// to a rule. "LastActivity" resolves to an Activity, and any other subject must name a
        /// GameItem. Returns true only when the resolved rule implements ILabelled, which is then
        /// passed out through labelled.
        /// </summary>
        public static bool TryGetLabelledRule(string subjectID, out Partner.ILabelled labelled)
        {
			string contentKey = GlobalProperties.Get(subjectID, default(string));
			PRIBEVAN.Storage.AbstractRule rule = null;

			labelled = null;

			// A missing or empty content key means the subject is out of context; this only logs a
			// warning and returns false with labelled left null.
			if (string.IsNullOrEmpty(contentKey))
            {
				PRIBEVAN.Log.Warn("Evaluator", "subject ID was null returning false, out of context", null);
				return false;
            }

			switch (subjectID)
			{
				case "LastActivity":
					rule = GameRules<MyChildRules>.Get<Activity>(contentKey);
					break;
				default:
					if (GameRules<MyChildRules>.Contains<GameItem>(contentKey))
                    {
						rule = GameRules<MyChildRules>.Get<GameItem>(contentKey);
						break;
                    }
                    else
                    {
						Log.Error("Evaluator", "Label Evaluator is not implemented for the subject: " + subjectID);
						return false;
					}
			}

			// labelled stays null when the rule does not implement ILabelled, and an error naming
			// the rule's type is logged.
			labelled = rule as Partner.ILabelled;
			
			PRIBEVAN.Log.ErrorIf("Evaluator", (labelled == null), 
									"Subject '" + subjectID + "' did not implement the interface '" + nameof(Partner.ILabelled) 
									+ "' Subject was of type: " + rule.GetType().Name);
			return rule is Partner.ILabelled;
		}

		public static bool HasAnyItems(DialogueEvaluator evaluator)
		{
			return HasItems_Internal(evaluator, requiresAllItems: false);
		}

		public static bool HasItems(DialogueEvaluator evaluator)
		{
			return HasItems_Internal(evaluator, requiresAllItems: true);
		}

		/// <summary>
		/// Picks an inventory from SubjectID: empty or "Inventory" means PlayerInventory, "Shop"
		/// means ShopInventory, and any other value must name a GameInventory rule, otherwise the
		/// result is false. Parameters that are not known GameItems are skipped entirely.
		/// </summary>
		static bool HasItems_Internal(DialogueEvaluator evaluator, bool requiresAllItems = true)
		{
			GameInventory inventory = null;

			if (string.IsNullOrEmpty(evaluator.SubjectID) || evaluator.SubjectID.Equals("Inventory", StringComparison.InvariantCultureIgnoreCase))
			{
				inventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
			}
			else if (evaluator.SubjectID.Equals("Shop", StringComparison.InvariantCultureIgnoreCase))
			{
				inventory = GameRules<MyChildRules>.Get<GameInventory>("ShopInventory");
			}
			else if (GameRules<MyChildRules>.Contains<GameInventory>(evaluator.SubjectID))
			{
				inventory = GameRules<MyChildRules>.Get<GameInventory>(evaluator.SubjectID);
			}
			else
			{
				Log.Error("Dialogue", "Unrecognised inventory subject in evaluator: " + evaluator.FunctionName + " using:" + evaluator.GetType().Name);
				return false;
			}

			bool hasItems = false;

			// Example: with parameters "Ball" and "Kite", where both are known items and only Ball
			// is held, HasItems returns false at Kite and HasAnyItems returns true. If no
			// parameter is a known item, both return false.
			foreach (string parameter in evaluator.Parameters)
			{
				if (!GameRules<MyChildRules>.Contains<GameItem>(parameter))
					continue;

				if (!inventory.HaveItem(parameter))
				{
					if (requiresAllItems)
						return false;
				}
				else
				{
					hasItems = true;
				}
			}

			return hasItems;
		}

		/// <summary>
		/// HasAllLabels is given every evaluator parameter and compares them ignoring case. If the
		/// subject cannot be resolved, an error pointing at the earlier log is written and the
		/// result is false.
		/// </summary>
		static bool HasLabels(DialogueEvaluator evaluator)
        {
			if (TryGetLabelledRule(evaluator.SubjectID, out var labelled))
			{
				bool result = labelled.HasAllLabels(evaluator.Parameters, StringComparison.InvariantCultureIgnoreCase);
				return result;
			}

			Log.Error("Dialogue", $"Evaluator '{evaluator.FunctionName}' failed. Invalid parameters, see previous errors");
			return false;
		}

		/// <summary>
		/// Same resolution as HasLabels, but it passes when the subject carries at least one of the
		/// listed labels.
		/// </summary>
		static bool HasAnyLabel(DialogueEvaluator evaluator)
        {
			if (TryGetLabelledRule(evaluator.SubjectID, out var labelled))
			{
				bool result = labelled.HasAnyLabels(evaluator.Parameters, StringComparison.InvariantCultureIgnoreCase);
				return result;
			}

			Log.Error("Dialogue", $"Evaluator '{evaluator.FunctionName}' failed. Invalid parameters, see previous errors");
			return false;
		}

		/// <summary>
		/// Every parameter must be a known Trait and must be held, either directly or through a
		/// trait carrying that label. An unknown name is logged and fails the whole check. With no
		/// parameters the loop never runs and the result is true.
		/// </summary>
		static bool HasTrait(DialogueEvaluator evaluator)
        {
			foreach (string parameter in evaluator.Parameters)
            {
				if (!GameRules<MyChildRules>.Contains<Trait>(parameter))
                {
					Log.Error("Dialogue", "Trait does not exist: " + parameter);
					return false;
                }

				if (!CharacterMoodMatrix.Instance.HasTraitOrTraitWithLabel(parameter))
					return false;
            }

			return true;
        }

		/// <summary>
		/// Unknown trait names are logged with the dialogue position and skipped rather than
		/// failing. Returns true at the first trait held, and false when none is held or there are
		/// no parameters.
		/// </summary>
		static bool HasAnyTrait(DialogueEvaluator evaluator)
        {
			foreach (string parameter in evaluator.Parameters)
            {
				if (!GameRules<MyChildRules>.Contains<Trait>(parameter))
                {
					Log.Error("Dialogue", DialogueService.Instance.GetDebugPosition() + "Trait does not exist: " + parameter);
					continue;
                }

				if (CharacterMoodMatrix.Instance.HasTraitOrTraitWithLabel(parameter))
					return true;
            }

			return false;
        }

		/// <summary>
		/// Returns the current text of the VariantDialogue rule stored under key.
		/// </summary>
		static string DialogueGetsVariantText(string key)
		{
			return GameRules<MyChildRules>.Get<VariantDialogue>(key).GetDialogue();
		}

		/// <summary>
		/// Fills the caller's dictionaries with every text a contextual dialogue can produce. An
		/// unlocalised dialogue adds one related entry mapping key to the prefix plus key. A
		/// localised one adds a related entry "key=context" for each LocContext, taking its text by
		/// index. Returns false and logs only when no rule exists for key.
		/// </summary>
		public static bool DialogueGetsAllContextualText(char charPrefix, string key, Dictionary<string, string> exclusiveTexts, Dictionary<string, string> relatedTexts)
        {
			var dialogue = GameRules<MyChildRules>.Get<ContextualDialogue>(key);
			if (dialogue != null)
            {
				if (!dialogue.IsLocalised)
                {
					relatedTexts.Add(key, charPrefix + key);
					return true;
                }

				int index = 0;
				foreach (var contexts in dialogue.LocContexts)
                {
					string text = dialogue.GetTextAt(index);
					relatedTexts.Add(key + "=" + contexts, text);
					++index;
                }

				// When the dialogue has no LocContexts, each raw text goes into exclusiveTexts
				// under "key=text". Dictionary.Add throws if that composed key is already present
				// in the dictionary passed in.
				if (index == 0)
                {
					foreach (var text in dialogue.Text)
                    {
						exclusiveTexts.Add(key + "=" + text, text);
                    }
                }
			}
            else
			{
				Log.Error("Dialogue", DialogueService.Instance.GetDebugPosition() + "Referenced contextual dialogue'" + key + "' is using an unlocalised readable string. Expected a decimal or integer value");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reverse lookup from a piece of contextual text to its identifier within the named
		/// dialogue. Returns an empty string and logs when either the dialogue or the text cannot
		/// be found.
		/// </summary>
		static string GetContextualTextID(string unprefixedContextualKey, string contextualText)
        {
			var dialogue = GameRules<MyChildRules>.Get<ContextualDialogue>(unprefixedContextualKey);
			if (dialogue != null)
			{
				var foundID = dialogue.GetIdentifierOf(contextualText);
				if (string.IsNullOrEmpty(foundID))
                {
					Log.Error("Could not find identifier of contextual text '" + contextualText + "' in contextual dialogue: " + unprefixedContextualKey + "'. Texts were:\n" + string.Join("\n", dialogue.Text.ToArray()));
					return string.Empty;
                }
					
				return foundID;
			}
			else
			{
				Log.Error("Could reversal contextual replacement, skipping word: '" + unprefixedContextualKey + "'. Closest match logged above");
				return string.Empty;
			}
		}

		/// <summary>
		/// Passed to the '%' DataReplacer: maps displayed contextual text back to its localisation
		/// identifier, logging and returning an empty string when the dialogue or the text is not
		/// found.
		/// </summary>
		static string GetContextualLocalisationKey(string unprefixedContextualKey, string contextualText)
        {
			var dialogue = GameRules<MyChildRules>.Get<ContextualDialogue>(unprefixedContextualKey);
			if (dialogue != null)
			{
				var locKey = dialogue.GetLocalisationIdentifierOf(contextualText);
				if (string.IsNullOrEmpty(locKey))
				{
					Log.Error("Could not find identifier of contextual text '" + contextualText + "' in contextual dialogue: " + unprefixedContextualKey + "'. Texts were:\n" + string.Join("\n", dialogue.Text.ToArray()));
					return string.Empty;
				}

				return locKey;
			}
			else
			{
				Log.Error("Could reversal contextual replacement, skipping word: '" + unprefixedContextualKey + "'. Closest match logged above");
				return string.Empty;
			}
		}

		/// <summary>
		/// Only the "LocContext" parameter is supported. Any other name is logged and gives an
		/// empty string.
		/// </summary>
		static string GetContextualParameterReplacer(string key, string paramName)
        {
			switch (paramName)
			{
				case "LocContext":
					return GetContextualTextsLocalisationContext(key);
			}
			Log.Error($"No parameter for: {paramName}");
			return string.Empty;
        }

		/// <summary>
		/// Cuts the key at the first character found in GameDataSettings.Keys before looking up the
		/// rule. Returns the first LocContext, an empty string when there are none, or a single
		/// space when the rule is missing. Reading Settings here builds a new DialogueSettings on
		/// every call.
		/// </summary>
		static string GetContextualTextsLocalisationContext(string key)
        {
			int index = key.IndexOfAny(Settings.GameDataSettings.Keys);
			if (index != -1)
			{
				Log.Error("Request for contextual sent a block: " + key);
				key = key.Substring(0, index);
			}

			var dialogue = GameRules<MyChildRules>.Get<ContextualDialogue>(key);
			if (dialogue != null)
            {
				if (dialogue.LocContexts.IsEnumerableNullOrEmpty())
					return string.Empty;
				
				return dialogue.LocContexts.First();
			}
            else
            {
				Log.Error("Could not find contextual rule, skipping word: '" + key + "'. Closest match logged above");
				return " ";
			}
				
        }

		/// <summary>
		/// Like GetContextualTextsLocalisationContext, it first cuts away any trailing replacer
		/// block, then returns the dialogue's current text, or a single space so the surrounding
		/// sentence still reads when the rule is missing.
		/// </summary>
		static string DialogueGetsContextualText(string key)
        {
			int index = key.IndexOfAny(Settings.GameDataSettings.Keys);
			if (index != -1)
            {
				Log.Error("Request for contextual sent a block: " + key);
				key = key.Substring(0, index);
            }

			var dialogue = GameRules<MyChildRules>.Get<ContextualDialogue>(key);
			if (dialogue != null)
				return dialogue.GetDialogue();
			Log.Error("Could not find contextual rule, skipping word: '" + key + "'. Closest match logged above");
			return " ";
		}

		/// <summary>
		/// Inserts a global property's value into dialogue text. Numeric and other non-string
		/// values are turned into text with ToString. String and enum properties are refused with
		/// the "UNLOCALISED_STRING" marker because their text would not be localised.
		/// </summary>
		static string DialogueGetsPropertyValue(string key)
		{
			try
			{
				// Any exception while reading the property, including from the indexer, is caught
				// below; it is logged as a missing property and "..." is returned.
				if (GlobalProperties.Instance[key].Type == typeof(string) || GlobalProperties.Instance[key].Type.IsEnum)
				{
					// Preventing a game property from being localised and used in every converstion
					Log.Error("Dialogue", DialogueService.Instance.GetDebugPosition() + "Referenced game property in '" + key + "' is using an unlocalised readable string. Expected a decimal or integer value");
					return "UNLOCALISED_STRING";
				}

				return GlobalProperties.Instance[key].Value.ToString();
			}
			catch
			{
				Log.Error("Dialogue", "No game property exists with the name '" + key + "'");
				return "...";
			}
		}
		#endregion

		#region Screen Changes
		/// <summary>
		/// The model is detached from the old panel first, then the time service is told about the
		/// new area, and only then is a panel in the new scene searched for the model.
		/// </summary>
		public void ChangedScreen(string sceneName)
        {
            DisconnectLive2DFromCurrentPanel();
            GameTimeService.Instance.UpdateArea(sceneName);

            FindPanelForLive2DInScene(sceneName);
        }

        public void FindPanelForLive2DInScene(string sceneName)
        {
            if (_live2DRepositioner == null)
                _live2DRepositioner = Game.Find<Live2DRepositioner>();

            _live2DRepositioner.ChangedScreen(sceneName);
        }

        public void DisconnectLive2DFromCurrentPanel()
        {
            if (_live2DRepositioner == null)
                _live2DRepositioner = Game.Find<Live2DRepositioner>();

			_live2DRepositioner.DisconnectLive2DFromCurrentPanel();
        }
        #endregion

        #region Persistence
        #region ISerialisable<GameState> Interface
        /// <summary>
        /// Writes four sections in a fixed order and always reports success. Load reads back
        /// different subsets depending on the save version.
        /// </summary>
        public bool Save(GameState obj)
        {
			SaveInventoryItems(obj);
			SaveCraftingProgress(obj);
			SaveSortableItems(obj);
			SaveUnlockedHistoricalPages(obj);
			return true;
        }

        /// <summary>
        /// Records progress only for CraftingItems in PlayerInventory with nonzero progress, keyed
        /// by item name. On load, items with no entry keep whatever progress they already have, and
        /// two items sharing a name would make Dictionary.Add throw.
        /// </summary>
        void SaveCraftingProgress(GameState obj)
        {
			GameInventory playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
	
			var items = playerInventory.Items;
			Dictionary<string, int> craftingItemsProgress = new Dictionary<string, int>();
			foreach (GameItem item in items)
			{
				CraftingItem craftingItem = item as CraftingItem;
				if (craftingItem == null)
					continue;

				if (craftingItem.Progress == 0)
					continue;

				craftingItemsProgress.Add(craftingItem.Name, craftingItem.Progress);
			}
			obj.CraftingItemProgress = craftingItemsProgress;
        }

		/// <summary>
		/// Stores the acquisition day and order within that day for sortable items. Items where
		/// either value is 0 are left out, and LoadSortableItems then leaves them untouched.
		/// </summary>
		void SaveSortableItems(GameState obj)
        {
			GameInventory playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");

			var items = playerInventory.Items;
			Dictionary<string, SortableGameItemData> sortableItemsData = new Dictionary<string, SortableGameItemData>();
			foreach (GameItem item in items)
			{
				ISortableItem sortableItem = item as ISortableItem;
				if (sortableItem == null)
					continue;

				if (sortableItem.DayAcquired == 0 || sortableItem.AcquiredNumberInDay == 0)
					continue;

				sortableItemsData.Add(item.Name, new SortableGameItemData(sortableItem.DayAcquired, sortableItem.AcquiredNumberInDay));
			}
			obj.SortableItemsAcquiredTime = sortableItemsData;
		}

		/// <summary>
		/// Adds an entry to obj.InventoryItems for each non-empty GameInventory rule, keyed by rule
		/// name. Empty inventories are not saved, so on load they keep their current contents.
		/// </summary>
		void SaveInventoryItems(GameState obj)
        {
			var inventoryKeys = GameRules<MyChildRules>.Instance.GetKeys<GameInventory>();
			foreach (string key in inventoryKeys)
            {
				GameInventory inventory = GameRules<MyChildRules>.Get<GameInventory>(key);
				var inventoryItemCount = inventory.GetInventoryItemCount();
				if (inventoryItemCount.Count == 0)
					continue;

				obj.InventoryItems.Add(key, inventoryItemCount);
			}
		}

		/// <summary>
		/// Saves the keys of only those PageRules that are HistoricalBooks and currently unlocked.
		/// </summary>
		void SaveUnlockedHistoricalPages(GameState obj)
        {
			var keys = GameRules<MyChildRules>.Instance.GetKeys<PageRule>();
			List<string> unlockedKeys = new List<string>();
			foreach (var pageRuleKey in keys)
            {
				PageRule pageRule = GameRules<MyChildRules>.Get<PageRule>(pageRuleKey);
				if (!(pageRule is HistoricalBook))
					continue;

				var historicalBook = pageRule as HistoricalBook;
				if (historicalBook.IsUnlocked)
					unlockedKeys.Add(pageRuleKey);
            }

			obj.UnlockedPageRules = unlockedKeys;
        }

        /// <summary>
        /// Version 0 saves restore only crafting progress and sortable data. Version 1 also
        /// restores inventories and historical pages. Any other version is logged, nothing is
        /// loaded, and the method still returns true.
        /// </summary>
        public bool Load(GameState obj, int savefileDataModelVersion)
        {
			switch (savefileDataModelVersion)
            {
				case 0: return LoadV0(obj);
				case 1: return LoadV1(obj);
				default:
					{
						Log.Error("Save version not supported: " + savefileDataModelVersion);
						break;
					}
            }

			return true;
        }
      
		private bool LoadV0(GameState obj)
        {
			try
            {
				LoadCraftingProgress(obj);
				LoadSortableItems(obj);
				return true;
			}
			catch(Exception e)
            {
				Log.Error("Load", "Failed to load GameManager GameState: " + e.Message + "\n" + e.Message);
				return false;
            }
        }

		/// <summary>
		/// Inventories are overridden first, because crafting progress and sortable data are then
		/// applied to the items currently in PlayerInventory; restoring them earlier would miss
		/// items that only the saved inventory contains. Any exception stops the remaining steps
		/// and returns false.
		/// </summary>
		private bool LoadV1(GameState obj)
        {
			try
			{
				LoadInventoryItems(obj);
				LoadCraftingProgress(obj);
				LoadSortableItems(obj);
				LoadUnlockedHistoricalPages(obj);
				return true;
			}
			catch (Exception e)
			{
				Log.Error("Load", "Failed to load GameManager GameState: " + e.Message + "\n" + e.Message);
				return false;
			}
		}

		/// <summary>
		/// Walks the items now in PlayerInventory and applies saved progress to those whose name
		/// appears in the save. A saved name whose item is not a CraftingItem is logged and
		/// skipped.
		/// </summary>
		void LoadCraftingProgress(GameState obj)
        {
			GameInventory playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");

			var items = playerInventory.Items;
			
			foreach (GameItem item in items)
			{
				if(!obj.CraftingItemProgress.ContainsKey(item.Name))
					continue;
					
				var craftingItem = item as CraftingItem;
				if (craftingItem == null)
                {
					Log.Error("Have recording of crafting item with progress value but unable to convert to CraftingItem");
					continue;
				}

				craftingItem.SetProgress(obj.CraftingItemProgress[item.Name]);
			}
		}

		/// <summary>
		/// Copies the saved acquisition day and in-day order onto each matching ISortableItem in
		/// PlayerInventory; non-sortable matches are logged and skipped.
		/// </summary>
		void LoadSortableItems(GameState obj)
        {
			GameInventory playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");

			var items = playerInventory.Items;

			foreach (GameItem item in items)
			{
				if (!obj.SortableItemsAcquiredTime.ContainsKey(item.Name))
					continue;

				var sortableGameItem = item as ISortableItem;
				if (sortableGameItem == null)
				{
					Log.Error("Have recording of crafting item with progress value but unable to convert to CraftingItem");
					continue;
				}

				sortableGameItem.DayAcquired = obj.SortableItemsAcquiredTime[item.Name].DayAcquired;
				sortableGameItem.AcquiredNumberInDay = obj.SortableItemsAcquiredTime[item.Name].AcquiredNumberInDay;
			}
		}

        /// <summary>
        /// Replaces the contents of each saved inventory that still exists as a rule through
        /// OverrideInventory. Saved inventories that no longer exist are logged and ignored.
        /// </summary>
        void LoadInventoryItems(GameState obj)
        {
            var inventoryKeyValues = obj.InventoryItems;
            foreach (var inventoryKeyValue in inventoryKeyValues)
            {
                string key = inventoryKeyValue.Key;
                var content = inventoryKeyValue.Value;
                if (!GameRules<MyChildRules>.Contains<GameInventory>(key))
                {
                    Log.Error("Storage", $"Was unable to find inventory {key} from MyChildRules, skipping populating it");
                    continue;
                }

                GameInventory inventory = GameRules<MyChildRules>.Get<GameInventory>(key);
                inventory.OverrideInventory(content);
            }
        }

		/// <summary>
		/// Unlocks each saved page through UnlockFromSave. Keys that no longer exist, or that now
		/// name a PageRule other than a HistoricalBook, are logged and skipped.
		/// </summary>
		void LoadUnlockedHistoricalPages(GameState obj)
        {
			foreach (var key in obj.UnlockedPageRules)
            {
				if (!GameRules<MyChildRules>.Contains<PageRule>(key))
                {
					Log.Error("Storage", "Page rule named \"" + key + "\" doesn't exist in MyChildRules. Skipping");
					continue;
                }

				PageRule rule = GameRules<MyChildRules>.Get<PageRule>(key);
				if (!(rule is HistoricalBook))
                {
					Log.Error("Storage", "Had saved PageRule \"" + key + "\" which isn't a HistoricalBook, but " + rule.GetType() + ". Skipping");
					continue;
				}

				HistoricalBook book = rule as HistoricalBook;
				book.UnlockFromSave();
            }
        }
        #endregion
        #region PlaceholderForAutoSave
        void OnAutoSave()
        {

        }
		#endregion
#endregion

#region Startup
		protected override void OnStart()
        {
			base.OnStart();
	
			Game.Register(this);

			// Caps rendering at TargetFPS (30) frames per second for the whole application.
			Application.targetFrameRate = TargetFPS;
		}
		#endregion

		#region Parenting Style
		/// <summary>
		/// Missing values default to the Hopeful style and 0 for each strength.
		/// </summary>
		public string GetParentingStatistics()
        {
			return string.Format(ParentingStatisticsFormat,
                GlobalProperties.Get("Parenting", ParentingStyle.Hopeful),
                GlobalProperties.Get("Authoritative", 0f),
                GlobalProperties.Get("Hopeful", 0f),
                GlobalProperties.Get("Open", 0f));
		}

		/// <summary>
		/// Picks the strength that is greater than both others by more than float.Epsilon, checking
		/// Authoritative first and then Hopeful. Open is the result in every other case, including
		/// ties.
		/// </summary>
		void RegisterOnParentingStrengthChange(GameProperty property)
        {
			float authoritativeValue = GlobalProperties.Get("Authoritative", 0f);
			float hopefulValue = GlobalProperties.Get("Hopeful", 0f);
			float openValue = GlobalProperties.Get("Open", 0f);
			// Example: Authoritative 2, Hopeful 1, Open 1 gives Authoritative. Authoritative 2,
			// Hopeful 2, Open 0 has no strict winner, so Open is set.
			if (authoritativeValue > openValue + float.Epsilon
                && authoritativeValue > hopefulValue + float.Epsilon)
            {
				GlobalProperties.Set("Parenting", ParentingStyle.Authoritative);
			}
			else if( hopefulValue > authoritativeValue + float.Epsilon
				  && hopefulValue > openValue + float.Epsilon)
			{
				GlobalProperties.Set("Parenting", ParentingStyle.Hopeful);
			}
			else
            {
				GlobalProperties.Set("Parenting", ParentingStyle.Open);
			}
        }
		#endregion

#region Prompts
		/// <summary>
		/// Resolves the prompt name through the singleton's TryFindDayEvent and, when an event
		/// exists, fires it as soon as possible with this manager as sender.
		/// </summary>
		public bool TryRunPrompt(string promptName)
        {
			string fullEventName;
			if (Instance.TryFindDayEvent(promptName, out fullEventName))
			{
				GameEventService.FireASAP(fullEventName, this);
				return true;
			}
			return false;
		}
#endregion

		public void ChangedDay(string dayRuleName)
        {

        }

        public void OnLunchtime(ITimeEvent time)
        {
        }

#region ISocketIO Interface
        public void OnMessagePacket(PositionChanged data)
        {
        }
        #endregion

        #region FineTuning
		/// <summary>
		/// Prefers the event for the current "Day" property, such as the padded Story_Day name
		/// followed by '@' and the prompt name, then falls back to the GlobalPrompts event of the
		/// same name.
		/// </summary>
		public bool TryFindDayEvent(string name, out string fullEventName)
        {
			int day = GlobalProperties.Get("Day", 0);
			string dayEventName = GetDayEventName(day, name);
			string globalEventName = GlobalPromptsFilename + "@" + name;

			if (GameEventService.Exists(dayEventName))
			{
				fullEventName = dayEventName;
				return true;
			}
			else if (GameEventService.Exists(globalEventName))
            {
				fullEventName = globalEventName;
				return true;
			}
            else
            {
				// When neither event exists, the day-specific name is still passed out alongside
				// false.
				fullEventName = dayEventName;
				return false;
            }
        }

		/// <summary>
		/// Left-pads the value with zeros to numOfPrefixZeros characters, based on the length
		/// AbsLength reports. If that length is larger than the target width, it logs an error and
		/// returns an empty string.
		/// </summary>
		string ConvertIntegerToOrderableStringFormat(int value, int numOfPrefixZeros)
        {
			int valueLength = value.AbsLength();
			int numOfZerosToAdd = numOfPrefixZeros - valueLength;
			if (numOfZerosToAdd < 0)
            {
				PRIBEVAN.Log.Error("Utils", "Number '" + valueLength + "' is larger than the string format convention: " + numOfPrefixZeros);
				return string.Empty;
			}

			StringBuilder builder = new StringBuilder();
			// Example: width 3 and a reported length of 1 means two zeros are appended before the
			// value, so a value of 7 becomes "007".
			for (int i = 0; i < numOfZerosToAdd; ++i)
				builder.Append("0");
			builder.Append(value);
			return builder.ToString();
        }

		/// <summary>
		/// Example: day 7 and node "Morning" give "Story_Day_007@Morning". If the day is too wide
		/// to pad, the middle part is empty and the lookup name changes accordingly.
		/// </summary>
		string GetDayEventName(int day, string nodeName)
        {
			string AddZeroesOnFrontOfDay = ConvertIntegerToOrderableStringFormat(day, LengthOfStoryDayString);
			return StoryDayNamingPrefix + AddZeroesOnFrontOfDay + "@" + nodeName;
		}

		/// <summary>
		/// Chooses the Live2D touch mode from the main camera's projection: 2D touch for
		/// orthographic and 3D touch for perspective, with the perspective case also logged.
		/// </summary>
		void SetupLive2D()
        {
			if (Camera.main.orthographic)
			{
				LAppLive2DManager.Instance.SetTouchMode2D(true);
			}
			else
			{
				Debug.Log("\"Main Camera\" Projection : Perspective");
				LAppLive2DManager.Instance.SetTouchMode2D(false);
			}
		}
		#endregion
	}
}
