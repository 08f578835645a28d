/*
 * Keeps the queue of mandatory activities for the current period and decides which activities the
 * player may run against it, charging each run's cost to the minor-period clock.
 * LoadMandatoryActivities parses day-config entries through CreateMandatory into MandatoryActivity
 * records. HandleNextMandatoryActivity then acts on the head: it runs macros and events at once,
 * starts coroutines for dialogues and wait conditions, or prepares activities. CanRunActivity
 * applies restrictions, priority and the time budget, while RunActivity and StopActivity charge
 * time, remove matched entries and may advance the major period. Every change to the queue is
 * followed by MandatoryActivitiesUpdated, which clears the match and cost caches and raises the
 * update event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using Macros = Lantaro.MyChild.Macro;
using Restrictions = Lantaro.MyChild.Restrictions;
using PRIBEVAN;
using PRIBEVAN.GameTime;

namespace PRIBEVAN
{
/// <summary>
/// A service reached through the static Instance. Its lifecycle hooks OnAwake, OnGameLoaded and
/// PreGameReset build and tear down the lookup tables, subscriptions and coroutines that the
/// methods below rely on.
/// </summary>
public class ActivityService : Service<ActivityService>
{

    /// <summary>
    /// Raised by MandatoryActivitiesUpdated, so listeners hear of every add, removal or clear of
    /// the queue, including the clear done on reset.
    /// </summary>
    public UnityEvent OnMandatoryActivitiesUpdated = new UnityEvent();

    /// <summary>
    /// Maps each restriction name to its check delegate and an optional prompt dialogue. It is
    /// built in OnAwake with case-insensitive keys.
    /// </summary>
    private Dictionary<string, RestrictionWithPossiblePrompt> _restrictions;

    private DialogueMacroSettings _macroSettings;
    /// <summary>
    /// Built lazily if read before OnAwake. FoundAndRunMacro reads the field directly, so it
    /// depends on LoadMacros having already run from OnAwake.
    /// </summary>
    public DialogueMacroSettings MacroSettings
    {
        get
        {
            if (_macroSettings == null)
            {
                LoadMacros();
            }
            return _macroSettings;
        }
    }


    /// <summary>
    /// The startable activity between StartActivity and StopActivity. While it is set, another
    /// StartActivity is refused, and costed activities that match a mandatory fail CanRunActivity.
    /// </summary>
    private StartableActivity _activeActivity;
    /// <summary>
    /// Maps each activity name and each label to a cost. A label entry holds the lowest cost among
    /// the activities that carry it. Filled by CacheCostAndLabels.
    /// </summary>
    private Dictionary<string, int> _cachedActivityLabelCosts;
    /// <summary>
    /// Memo for GetMandatoryNameIfListedInCurrentMandatories, keyed per activity. It is only valid
    /// until the queue changes, when MandatoryActivitiesUpdated clears it.
    /// </summary>
    private Dictionary<Activity, string> _cachedGetMandatoryNameQueryDictionary = new Dictionary<Activity, string>();
    public Dictionary<string, int> CachedActivityLabelCosts
    {
        get
        {
            if (_cachedActivityLabelCosts == null)
            {
                CacheCostAndLabels();
            }
            return _cachedActivityLabelCosts;
        }
    }

    /// <summary>
    /// Maps each label to every activity carrying it. A name is treated as a label exactly when it
    /// is a key here, which is what IsLabel tests.
    /// </summary>
    Dictionary<string, List<Activity>> _cachedLabelActivityPairing;
    public Dictionary<string, List<Activity>> CachedLabelActivityPairings
    {
        get
        {
            if (_cachedLabelActivityPairing == null) CacheCostAndLabels();
            return _cachedLabelActivityPairing;
        }
    }

    /// <summary>
    /// The queue for the current major period. Index 0 is the head that
    /// HandleSelfExecutableActivities acts on; the entries sharing the head's priority form the
    /// group that NextMandatoryActivities returns.
    /// </summary>
    private List<MandatoryActivity> _currentMandatories = new List<MandatoryActivity>();
    public List<MandatoryActivity> CurrentMandatoryActivities { get { return _currentMandatories; } }
    /// <summary>
    /// Reads names straight from the current day config for the current period, so entries added or
    /// removed at run time are not reflected. Any exception, such as a period missing from the
    /// config, is written to the console and an empty list is returned.
    /// </summary>
    public List<string> MandatoriesInCurrentPeriod()
    {
        List<string> mandatories = new List<string>();
        try
        {
            var dayConfig = GameTimeService.Instance.CurrentDayConfig;
            var mandatoriesInCurrentPeriod = dayConfig.MandatoryActivites[GameTimeService.Instance.PeriodOfDay];
            mandatories = mandatoriesInCurrentPeriod.Select(t => t.Key).ToList();
        }
        catch(Exception ex)
        {
            Console.WriteLine(ex);
        }

        return mandatories;
    }

    private readonly List<PromiseActivity> _currentPromisActivities = new List<PromiseActivity>();
    public List<PromiseActivity> CurrentPromisActivities { get { return _currentPromisActivities; } }

    /// <summary>
    /// Sum of the costs of the queued entries. The value -1 marks it stale, so
    /// CostOfAllMandatoryActivities recomputes it on the next read.
    /// </summary>
    private int _cachedCostOfAllMandatoryActivities = -1;

    public bool IsAnyActivityStarted()
    {
        return _activeActivity != null;
    }
    public bool IsActivityStarted(string activityName)
    {
        if (_activeActivity == null) return false;
        return _activeActivity.Name == activityName;
    }

    /// <summary>
    /// Rebuilds both lookup tables from every Activity rule. An activity's own name keeps the cost
    /// of the first activity registered under that name. The pairing list never holds the same
    /// activity twice for one label.
    /// </summary>
    void CacheCostAndLabels()
    {
        Dictionary<string, int> CacheLabelDict = new Dictionary<string, int>();
        var allActivites = MyChildRules.Get<Activity>();

        _cachedLabelActivityPairing = new Dictionary<string, List<Activity>>();
        foreach(var activity in allActivites)
        {
            if (!CacheLabelDict.ContainsKey(activity.Name))
            {
                CacheLabelDict.Add(activity.Name, activity.Cost);
            }

            foreach(var label in activity.Labels)
            {
                if(!CacheLabelDict.ContainsKey(label))
                {
                    CacheLabelDict.Add(label, activity.Cost);
                }
                // Example: a label "Play" carried by activities of cost 3 and then cost 1 is first
                // added at 3 and then lowered to 1 here. In the reverse order it is added at 1 and
                // Min keeps 1.
                CacheLabelDict[label] = Mathf.Min(activity.Cost, CacheLabelDict[label]); //Need to track lowest version of label

                //Cache of labels containing what activities
                if (!_cachedLabelActivityPairing.ContainsKey(label))
                    _cachedLabelActivityPairing.Add(label, new List<Activity>());

                if (!_cachedLabelActivityPairing[label].Contains(activity))
                    _cachedLabelActivityPairing[label].Add(activity);
            }

        }
        _cachedActivityLabelCosts = CacheLabelDict;
    }

    /// <summary>
    /// Rebuilds the caches after a load and loads the wait conditions that the priority and
    /// name-matching checks consult. It subscribes OnDialogueFinished to both completion callbacks;
    /// if both report the same dialogue, the second call finds no waiting dialogue and returns.
    /// </summary>
    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        CacheCostAndLabels();
        _waitForConditions = MyChildRules.Get<IWaitForCondition>();
        DialogueService.Instance.RegisterForComplete(OnDialogueFinished);
        DialogueService.Instance.RegisterForDialogueComplete(OnDialogueFinished);
    }

    /// <summary>
    /// Clears the queue, which also clears the navigation path and raises the update event. It
    /// stops both coroutines so none of them removes entries from the reset game.
    /// _waitForConditions stays null until OnGameLoaded loads it again.
    /// </summary>
    public override void PreGameReset()
    {
        base.PreGameReset();
        ClearMandatoryActivities();
        _waitForConditions = null;
        _currentActivity = null;
        _elapsedTimeWhileWaitingForEventConditions = 0;
        if (_waitForDialogue != null)
        {
            StopCoroutine(_waitForDialogue);
            _waitForDialogue = null;
        }
        if (_waitForCondition != null)
        {
            StopCoroutine(_waitForCondition);
            _waitForCondition = null;
        }
    }

    /// <summary>
    /// FoundAndRunMacro and the restriction checks read the tables built here without null checks,
    /// so both are loaded at wake-up.
    /// </summary>
    protected override void OnAwake()
    {

        LoadMacros();
        LoadRestrictions();
        base.OnAwake();
    }

    /// <summary>
    /// Registers each macro keyword with its executor and allowed word counts, keyword included.
    /// FoundAndRunMacro passes the whole split line to IsVerified and reports words.Length against
    /// MinNumOfParams and MaxNumOfParams. So "add" with 3 and 4 accepts the keyword plus two or
    /// three arguments. CreateMandatory uses the same keywords to classify multi-word day-config
    /// entries as Macro entries.
    /// </summary>
    private void LoadMacros()
    {
        _macroSettings = new DialogueMacroSettings();

        //sets up the pattern that each macro will need to be seeded with. Part of this is an upper limit to a PARTIAL evaluation
        _macroSettings.AddMacroExecutor(new MacroExecutor("add", Macros.MultiPurpose.Add, 3, 4));
        _macroSettings.AddMacroExecutor(new MacroExecutor("silentAdd", Macros.MultiPurpose.SilentAdd, 3, 4));
        _macroSettings.AddMacroExecutor(new MacroExecutor("break", Macros.GameItemMacro.Break, 2));
        _macroSettings.AddMacroExecutor(new MacroExecutor("despawn", Macros.Spawn.DespawnItem, 2));
        _macroSettings.AddMacroExecutor(new MacroExecutor("equip", Macros.GameItemMacro.Equip, 2));
        _macroSettings.AddMacroExecutor(new MacroExecutor("fire", Macros.Event.Fire, 2));
        _macroSettings.AddMacroExecutor(new MacroExecutor("fireASAP", Macros.Event.FireASAP, 2));
        _macroSettings.AddMacroExecutor(new MacroExecutor("goto", Macros.Navigation.GoTo, 2));
        _macroSettings.AddMacroExecutor(new MacroExecutor("hide", Macros.Panel.Hide, 2, 3));
        _macroSettings.AddMacroExecutor(new MacroExecutor("lock", Macros.Navigation.Lock, 2));
        _macroSettings.AddMacroExecutor(new MacroExecutor("major", Macros.MultiPurpose.Major, 2));
        _macroSettings.AddMacroExecutor(new MacroExecutor("prompt", Macros.Event.Prompt, 2));
        _macroSettings.AddMacroExecutor(new MacroExecutor("paramDirectly", Macros.Live2D.ParamDirectly, 3));
        _macroSettings.AddMacroExecutor(new MacroExecutor("play", Macros.MultiPurpose.Play, 2, 4));
        _macroSettings.AddMacroExecutor(new MacroExecutor("fade", Macros.MultiPurpose.Fade, 3));
        _macroSettings.AddMacroExecutor(new MacroExecutor("stop", Macros.MultiPurpose.Stop, 2, 3));
        _macroSettings.AddMacroExecutor(new MacroExecutor("remove", Macros.MultiPurpose.Remove, 3, 4));
        _macroSettings.AddMacroExecutor(new MacroExecutor("set", Macros.MultiPurpose.Set, 3));
        _macroSettings.AddMacroExecutor(new MacroExecutor("show", Macros.Panel.Show, 2));
        _macroSettings.AddMacroExecutor(new MacroExecutor("spawn", Macros.Spawn.SpawnItem, 3));
        _macroSettings.AddMacroExecutor(new MacroExecutor("toggle", Macros.Panel.Toggle, 2));
        _macroSettings.AddMacroExecutor(new MacroExecutor("unequip", Macros.GameItemMacro.Unequip, 2));
        _macroSettings.AddMacroExecutor(new MacroExecutor("unlock", Macros.Navigation.Unlock, 2));
        _macroSettings.AddMacroExecutor(new MacroExecutor("unlockonly", Macros.Navigation.UnlockOnly, 2));
        _macroSettings.AddMacroExecutor(new WaitForNotificationExecutor("queue", 3));
    }

    /// <summary>
    /// Entries with a non-empty promptDialogue name a prompt that ActivityMeetRestrictions can run
    /// through GameManager.TryRunPrompt when that check fails. The other entries fail silently.
    /// </summary>
    private void LoadRestrictions()
    {

        //Restriction names are looked up case-insensitively
        _restrictions = new Dictionary<string, RestrictionWithPossiblePrompt>(StringComparer.OrdinalIgnoreCase)
        {
            { "ChildAvailable", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Child.Available, promptDialogue = string.Empty} },
            { "ChildAvailableForOutfit", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Child.AvailableForOutfit, promptDialogue = string.Empty} },
            { "ChildInBed", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Child.InBed, promptDialogue = string.Empty} },
            { "ChildHungry", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Child.Hungry, promptDialogue = string.Empty} },
            { "ChildSleeping", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Child.Sleeping, promptDialogue = string.Empty} },
            { "ChildWearingFlag", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Child.WearingFlag, promptDialogue = string.Empty} },
            { "ChildNotWearingFlag", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Child.NotWearingFlag, promptDialogue = string.Empty} },
            { "GetInBedNotQueuedLater", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Activity.GetInBedNotQueuedLater, promptDialogue = string.Empty} },
            { "NavigationIsOutside", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Navigation.IsOutside, promptDialogue = string.Empty} },
            { "NavigationIsInLivingroom", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Navigation.IsInLivingroom, promptDialogue = string.Empty} },
            { "NavigationChildOutfitterOutside", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Navigation.ChildOutfitterOutside, promptDialogue = string.Empty} },
            { "DayIs17thOfMay", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Time.Is17thOfMay, promptDialogue = string.Empty} },
            { "TimeIsMorning", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Time.IsMorning, promptDialogue = string.Empty} },
            { "NavigationIsOutsideOrSchoolYard", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Navigation.IsOutsideOrSchoolYard, promptDialogue = string.Empty} },
            { "TimeIsEvening", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Time.IsEvening, promptDialogue = string.Empty} },
            { "TimeNoMinorUnitsLeft", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Time.NoMinorUnitsLeft, promptDialogue = string.Empty} },
            { "ActivityNoDueDocuments", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Activity.NoDueDocuments, promptDialogue = "DueDocuments"} },
            { "ActivityNoMandatories", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Activity.NoMandatories, promptDialogue = string.Empty} },
            { "ActivitySchoolIsNextMandatory", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Activity.SchoolIsNextMandatory, promptDialogue = string.Empty} },
            { "ChildNotTraumatizedForBath", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Child.TraumatizedForBath, promptDialogue = "WhenNotWantToBathe"} },
            { "ChildNotTraumatizedForPlayBall", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Child.TraumatizedForBall, promptDialogue = "WhenNoPlayBall"} },
            { "ChildNotTraumatizedForEat", new RestrictionWithPossiblePrompt() {validRestriction = Restrictions.Child.TraumatizedForEat, promptDialogue = "WhenNoEat"} },
        };
    }
    /// <summary>
    /// Checks every named restriction in order and stops at the first failure. It runs that
    /// restriction's prompt only when playPromptIfAny is set and a prompt is configured. An unknown
    /// name is logged once and skipped, so it never blocks the activity. An activity with no
    /// restrictions passes.
    /// </summary>
    public bool ActivityMeetRestrictions(Activity activity, bool playPromptIfAny = false)
    {
        foreach (var restrictionName in activity.Restrictions)
        {
            if (!_restrictions.ContainsKey(restrictionName))
            {
                Log.ErrorOnce("Activity", "Invalid restriction " + restrictionName, "Unable to find restriction " + restrictionName + " in activity " + activity.Name, null);
                continue;
            }

            if (!_restrictions[restrictionName].validRestriction())
            {
                if (playPromptIfAny && !string.IsNullOrEmpty(_restrictions[restrictionName].promptDialogue))
                {
                    GameManager.Instance.TryRunPrompt(_restrictions[restrictionName].promptDialogue);
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Unlike ActivityMeetRestrictions, an unknown name counts as failing here, and no prompt is
    /// played.
    /// </summary>
    public bool DoesRestrictionPass(string restrictionName)
    {
        if (!_restrictions.ContainsKey(restrictionName))
        {
            Log.ErrorOnce("Activity", "Invalid restriction " + restrictionName, "Unable to find restriction " + restrictionName, null);
            return false;
        }
        if (!_restrictions[restrictionName].validRestriction())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Tests _currentActivity, the dialogue entry whose completion is awaited, not the started
    /// activity held in _activeActivity.
    /// </summary>
    public static bool IsRunningActivity()
    {
        return Instance._currentActivity != null;
    }

    /// <summary>
    /// Reads _currentActivity without a null check, so it relies on a dialogue entry waiting, which
    /// is what IsRunningActivity reports.
    /// </summary>
    public static string RunningActivity
    {
        get
        {
            return Instance._currentActivity.fullName;
        }
    }

    /// <summary>
    /// Returns Undefined when no dialogue entry is waiting.
    /// </summary>
    public static MandatoryType RunningActivityType
    {
        get
        {
            return Instance._currentActivity != null ? Instance._currentActivity.type : MandatoryType.Undefined;
        }
    }

    /// <summary>
    /// One parsed day-config entry. fullName is the text as written and is what logs and most
    /// removals match on. noParamName is the activity, label, event or condition name with its
    /// prefix and parameters stripped. priority groups entries that may be done in any order.
    /// </summary>
    public class MandatoryActivity
    {
        public MandatoryActivity(string tFullName, int tPriority)
        {
            this.fullName = tFullName;
            this.priority = tPriority;
            this.noParamName = string.Empty;
            this.gameItemParam = string.Empty;
            this.navigationParam = string.Empty;
            this.otherParams = new List<string>();

        }

        /// <summary>
        /// Returns null when there is no item parameter or when the rules hold no item by that
        /// name.
        /// </summary>
        public GameItem GetGameItemIfAny()
        {
            if (string.IsNullOrEmpty(gameItemParam))
                return null;

            if (!MyChildRules.Contains<GameItem>(gameItemParam))
                return null;

            return MyChildRules.Get<GameItem>(gameItemParam);
        }

        public MandatoryType type;
        public string fullName;
        public string noParamName;
        public string gameItemParam;
        public string navigationParam;
        public int priority;
        public List<string> otherParams;
    }

    /// <summary>
    /// Set by CreateMandatory from the entry text: "#" with "@" gives Dialogue, any other "#" gives
    /// Event, and "*" gives Wait. A macro keyword gives Macro, an activity name Activity and a
    /// label Label. An unparsed single word keeps Undefined.
    /// </summary>
    public enum MandatoryType
    {
        Undefined,
        Activity,
        Label,
        Macro,
        Wait,
        Event,
        Dialogue
    }

    /// <summary>
    /// Completion callback for dialogue entries. Only a dialogue whose name equals the waiting
    /// entry's noParamName (its fullName without "#") completes it; any other is logged and
    /// ignored. RemoveCurrentActivity stops WaitForDialogueEvent, so the state is reset here rather
    /// than at the end of the coroutine. The entry is then logged as executed and removed, which
    /// moves the queue on.
    /// </summary>
    private void OnDialogueFinished(string dialogue)
    {
        if (_currentActivity == null)
        {
            return;
        }


        if (_currentActivity.noParamName != dialogue)
        {
            Log.Warn("Activity", "Heard that a dialogue event ran before the dialogue activity: " + dialogue +
                ". Still waiting for: " + _currentActivity.noParamName, this);
            return;
        }

        string completedMandatoryActivity = _currentActivity.fullName;

        _dialogueState = WaitDialogueState.Inactive;
        RemoveCurrentActivity(false);

        _activitiesExecutedInMajorPeriod.Add(completedMandatoryActivity);
        RemoveMandatoryActivity(completedMandatoryActivity);

    }

    /// <summary>
    /// Stops the dialogue wait only when both a waiting entry and a coroutine handle exist. The
    /// handle field itself is left set.
    /// </summary>
    private void RemoveCurrentActivity(bool logDialogue)
    {
        if (_currentActivity != null && _waitForDialogue != null)
        {
            StopCoroutine(_waitForDialogue);
        }
        _currentActivity = null;
    }
    public bool AnyMandatoryActivities
    {
        get
        {
            return _currentMandatories.Count > 0;
        }
    }



    /// <summary>
    /// Called every frame while a dialogue event cannot fire yet. If the child's away state is ill,
    /// in bed, drawing on the bed or studying on the bed, it points the navigation target at the
    /// Bed navigation's scene. It writes only when the value differs, so the property is not set
    /// again every frame. Both properties are fetched once and cached in the fields below.
    /// </summary>
    void ShowPathToBedroomIfChildIsWaitingThereForDialogue()
    {
        if (_childAwayState == null)
        {
            _childAwayState = GlobalProperties.Instance.GetGameProperty("ChildAwayState");
        }

        if (_navigateTo == null)
        {
            _navigateTo = GlobalProperties.Instance.GetGameProperty("Navigation/NavigateTo");
        }
        AwayState state = _childAwayState.Get<AwayState>();

        if (state == AwayState.Ill || state == AwayState.InBed || state == AwayState.OnBedDrawing || state == AwayState.OnBedStudy)
        {
            if (_navigateTo.Get<string>() != MyChildRules.GetAs<INavigation, Navigation>("Bed").SceneName)
            {
                _navigateTo.Set(MyChildRules.GetAs<INavigation, Navigation>("Bed").SceneName);
            }
        }
    }

    private GameProperty _childAwayState;
    private GameProperty _navigateTo;


    private float _elapsedTimeWhileWaitingForEventConditions = 0f;
    private float _elapsedTimeWhileWaitingForDialogue = 0f;

    /// <summary>
    /// Pending while the event's conditions are awaited, and Active after the event fires until the
    /// dialogue completes.
    /// </summary>
    private WaitDialogueState _dialogueState = WaitDialogueState.Inactive;

    /// <summary>
    /// Handle of the running WaitForCondition coroutine; PreGameReset stops it.
    /// </summary>
    private Coroutine _waitForCondition;

    /// <summary>
    /// Handle of the WaitForDialogueEvent coroutine. RemoveCurrentActivity stops it when the
    /// dialogue ends.
    /// </summary>
    private Coroutine _waitForDialogue;
    /// <summary>
    /// Polls once per frame until the game event can fire, then fires it. It then keeps polling
    /// each frame until OnDialogueFinished clears _currentActivity. Each time the accumulated
    /// Time.deltaTime passes 10 seconds, a warning is logged and the counter restarts.
    /// </summary>
    private IEnumerator WaitForDialogueEvent(string dialogueEvent)
    {
        bool hasDialogueFinished = false;
        _dialogueState = WaitDialogueState.Pending;
        while (!hasDialogueFinished)
        {
            while (!GameEventService.CanFire(dialogueEvent))
            {
                //Whenever preconditions are qued up we want to display a path, if we are in bed
                ShowPathToBedroomIfChildIsWaitingThereForDialogue();

                //Note: we can't use WaitForSeconds since that one uses time scale.
                _elapsedTimeWhileWaitingForEventConditions += Time.deltaTime;
                var TimeOutError = 10.0f;
                if (_elapsedTimeWhileWaitingForEventConditions > TimeOutError)
                {
                    _elapsedTimeWhileWaitingForEventConditions = 0;
                }

                yield return null;
            }

            _elapsedTimeWhileWaitingForEventConditions = 0f;
            GameEventService.Fire(dialogueEvent, this);

            _dialogueState = WaitDialogueState.Active;
            while (_currentActivity != null)
            {
                _elapsedTimeWhileWaitingForDialogue += Time.deltaTime;
                if (_elapsedTimeWhileWaitingForDialogue > 10f)
                {
                    Log.Warn("Activity", dialogueEvent + " has been running for a long time", this);
                    _elapsedTimeWhileWaitingForDialogue = 0;
                }

                yield return null;
            }
            _elapsedTimeWhileWaitingForDialogue = 0f;

            _dialogueState = WaitDialogueState.Inactive;
            hasDialogueFinished = true;
        }
    }

    /// <summary>
    /// The entry matched by the last StartActivity. StopActivity clears it, and
    /// GetGameItemFromStartedActivityIfAny reads its item.
    /// </summary>
    private MandatoryActivity _startedActivityMandatory;
    /// <summary>
    /// Acts on the queue head only. Macro and event entries finish at once and are removed here.
    /// Removal calls HandleNextMandatoryActivity again, so consecutive immediate entries run in one
    /// chain until a waiting kind is reached. Label entries wait for the player. Dialogue and Wait
    /// entries start coroutines that remove them later. Activity entries either auto-start or are
    /// removed when their goal already holds. A macro that fails to run is still removed.
    /// </summary>
    private void HandleSelfExecutableActivities()
    {
        MandatoryActivity currMandatory = _currentMandatories[0];

        Log.InfoRelease(Log.LogVerbosity.Normal, "Activity", "Next mandatory queued is : " + currMandatory.fullName, this);

        switch (currMandatory.type)
        {

            case MandatoryType.Macro:
                {
                    if (!FoundAndRunMacro(currMandatory.fullName))
                    {
                        Log.Error("Activity", "Unable to find macro of activty " + currMandatory.fullName + " marked as macro", null);
                    }

                    RemoveMandatoryActivity(currMandatory.fullName);
                    break;
                }

            case MandatoryType.Label:
                break;

            case MandatoryType.Dialogue:
                {
                    // When a dialogue is already awaited, the head is left in place and only an
                    // error is logged.
                    if (_currentActivity != null)
                    {
                        if (_currentActivity.fullName == currMandatory.fullName)
                        {
                            Log.Error("Activity", "Attempting to run dialogue activity twice, already running: " + _currentActivity.fullName, this);
                        }
                        else
                        {
                            Log.Error("Activity", "Trying to run different dialogue through MandatoryActivity while already waiting for dialouge\"" +
                                _currentActivity.fullName + "\" to finish", null);
                        }
                    }
                    else
                    {
                        // Substring(1) drops the leading "#". A missing event is logged and its
                        // entry removed, so the queue does not stall on it.
                        string dialogueMacro = currMandatory.fullName.Substring(1);
                        if (!GameEventService.Exists(dialogueMacro))
                        {
                            Log.Error("DayConfig", "Could not fire Dialogue Activity, with Dialogue Game Event " + dialogueMacro
                                + " from DayConfig '" + GameTimeService.Instance.CurrentDayConfig.Name, null);
                            RemoveMandatoryActivity(currMandatory.fullName);
                            return;
                        }
                        _currentActivity = currMandatory;
                        _waitForDialogue = StartCoroutine(WaitForDialogueEvent(dialogueMacro));
                        return;
                    }
                    break;
                }
            // Events are fire-and-forget: each is fired, logged as executed and removed in the
            // same call.
            case MandatoryType.Event:
                {
                    GameEventService.Fire(currMandatory.fullName.Substring(1), this);
                    _activitiesExecutedInMajorPeriod.Add(currMandatory.fullName);
                    RemoveMandatoryActivity(currMandatory.fullName);
                    break;
                }
            case MandatoryType.Wait:
                {
                    // Substring(1) drops the leading "*" to find the condition rule.
                    var waitCondition = MyChildRules.Get<IWaitForCondition>(currMandatory.fullName.Substring(1));
                    _waitForCondition = StartCoroutine(WaitForCondition(waitCondition, currMandatory.fullName));
                    break;
                }
            case MandatoryType.Activity:
                {
                    // Activity entries are mostly completed by the player through RunActivity.
                    // These branches only handle auto-start and goals that are already met.
                    Activity mandatory = MyChildRules.Get<Activity>(currMandatory.noParamName);
                    if (mandatory is StartableActivity)
                    {
                        var startableActivity = mandatory as StartableActivity;
                        if (startableActivity.AutoStart)
                        {
                            StartActivity(mandatory.Name);
                        }
                    }
                    else if (mandatory is NavigationActivity)
                    {
                        // A navigation entry counts as done once the current place already lies
                        // inside its target navigation.
                        if (Restrictions.Navigation.IsInsideNavigation(mandatory.Navigation))
                        {
                            // Don't remove the mandatory activity while a navigation switch is in progress
                            if (Navigation.IsNavigationSwitchInProgress() == false)
                                RemoveMandatoryActivity(currMandatory.fullName);
                        }
                    }
                    else if (mandatory.Name == "GetInBed")
                    {
                        // The entry is done when the child is already in bed. Available is used
                        // when the property is missing.
                        if (GlobalProperties.Get<AwayState>("ChildAwayState", AwayState.Available) == AwayState.InBed)
                        {
                            RemoveMandatoryActivity(currMandatory.fullName);
                        }
                    }
                    else if (mandatory.Name == "ChangeClothes")
                    {
                        GameInventory inventory = MyChildRules.Get<GameInventory>("PlayerInventory");
                        // Without clothes to equip the entry could never be met, so it is dropped
                        // with an error.
                        if (!inventory.HaveUnbrokenClothes())
                        {
                            Log.Error("Activity", "ChangeClothes set as next mandatory but have no available clothes to equip. Removing activity", null);
                            RemoveMandatoryActivity(currMandatory.fullName);
                        }
                    }
                    else if (mandatory.Name == "ApplyBandage")
                    {
                        // The entry is done when both plaster parameters of the current model are
                        // at least 0.9. A parameter missing from the model leaves its value at 0
                        // through TryGetValue, so the entry stays.
                        LAppModel model = Live2DManager.Instance.Live2DController.GetModel();
                        float paramPlasterTop;
                        model.Params.TryGetValue("PARAM_PLASTER_TOP", out paramPlasterTop);
                        float paramPlasterRight;
                        model.Params.TryGetValue("PARAM_PLASTER_RIGHT", out paramPlasterRight);

                        if (paramPlasterTop >= 0.9f && paramPlasterRight >= 0.9f)
                        {
                            RemoveMandatoryActivity(currMandatory.fullName);
                        }
                    }
                    break;
                }
            // Undefined entries land here each time they reach the head. They are logged but not
            // removed.
            default:
                Log.Error("Activity", "Unmanaged activity '" + currMandatory.fullName + "' type was not handled: " + currMandatory.type, null);
                break;
        }
    }

    /// <summary>
    /// Runs every macro, even after one fails. Returns true when at least one failed, and false
    /// when all started or when the list is null or empty.
    /// </summary>
    public bool FoundAndRunMacros(List<string> macros)
    {
        if (macros.IsNullOrEmpty())
        {
            return false;
        }
        bool runFailed = false;
        foreach (string macro in macros)
        {
            bool wasMacroSucessfullyRun = FoundAndRunMacro(macro);
            if (!wasMacroSucessfullyRun)
            {
                runFailed = true;
            }
        }
        return runFailed;
    }
    /// <summary>
    /// Splits on single spaces and looks up words[0] as a keyword. If IsVerified accepts the word
    /// count, it starts the executor as a coroutine and returns true; the macro runs over later
    /// frames, so true means started, not finished. Blank lines, unknown keywords and wrong counts
    /// return false, and a wrong count is logged. Example: "add X Y" gives three words with keyword
    /// "add". Repeated spaces yield empty words that still count.
    /// </summary>
    public bool FoundAndRunMacro(string line)
    {
        string[] words = new string[0];
        if (!string.IsNullOrEmpty(line)  && line.Trim().Length > 0)
        {
            words = line.Split(new char[] { ' ' });
        }
        else
        {
            return false;
        }

        if (words.Length > 0)
        {
            if (_macroSettings.Exists(words[0]))
            {
                MacroExecutor macroExecutor = _macroSettings.GetMacroExecutor<MacroExecutor>(words[0]);
                if (macroExecutor.IsVerified(words))
                {
                    StartCoroutine(macroExecutor.Execute(words));
                    return true;
                }
                else
                {
                    Log.Error("Macro", " Macro '" + macroExecutor.Keyword  + "' of type (" + ((object)macroExecutor).GetType() +") expected '" + macroExecutor.MinNumOfParams 
                        + " ' to '" + macroExecutor.MaxNumOfParams + "' words but the macro had: '" + words.Length + "' words instead, these were:\n" + String.Join(" ", words), null);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Makes an entry's game item available. If the player holds the item, it is marked required.
    /// Otherwise a document is added to the documents inventory and required, but only when
    /// isNextMandatory is set, so documents appear once their entry reaches the front group. For
    /// food, a held ingredient is marked required; if the player lacks the ingredient, the food
    /// item itself is added to the shop inventory. Other item kinds, and food without an
    /// ingredient, are left alone.
    /// </summary>
    private void HandleGameItemParameterActivity(MandatoryActivity mandatory, bool isNextMandatory = false)
    {
        //Some mandatory activities need to have a game item for possible detections later
        if (string.IsNullOrEmpty(mandatory.gameItemParam))
            return;

        if (!MyChildRules.Contains<GameItem>(mandatory.gameItemParam))
            return;

        GameItem gameItem = MyChildRules.Get<GameItem>(mandatory.gameItemParam);

        GameInventory playerInventory = MyChildRules.Get<GameInventory>("PlayerInventory");
        if(playerInventory == null)
            return;

        if (playerInventory.HaveItem(gameItem))
        {
            playerInventory.RequireItem(gameItem.Name);
            return;
        }
        else
        {
            //the item needs to be added to the documents inventory temporarily,
            //to make it visible for the user
            if (gameItem.ItemType == ItemType.Document && isNextMandatory == true)
            {
                GameInventory documentInventory = MyChildRules.Get<GameInventory>("DocumentsInventory");

                if (documentInventory == null)
                {
                    Log.Error("Inventory", "Unable to retrieve DocumentsInventory for adding documents", null);
                    return;
                }

                if (!documentInventory.HaveItem(gameItem))
                {
                    documentInventory.AddItem(gameItem.Name, 1, false);
                }
                documentInventory.RequireItem(gameItem.Name);
                return;
            }

            if (gameItem.ItemType != ItemType.Food)
            {
                return;
            }

            FoodItem foodItem = gameItem as FoodItem;

            if (foodItem == null)
            {
                Log.Error("GameItem", "Issue with casting to type as ItemType of item " + gameItem.Name, null);
                return;
            }

            if (string.IsNullOrEmpty(foodItem.FoodIngredient))
            {
                return;
            }

            if (playerInventory.HaveItem(foodItem.FoodIngredient))
            {
                playerInventory.RequireItem(foodItem.FoodIngredient);
                return;
            }

            GameInventory shopInventory = MyChildRules.Get<GameInventory>("ShopInventory");
            shopInventory.AddItem(gameItem.Name, 1, false);
        }
    }

    /// <summary>
    /// Loaded in OnGameLoaded. The priority and name-matching checks consult it for Wait entries.
    /// </summary>
    private List<IWaitForCondition> _waitForConditions;

    /// <summary>
    /// The Dialogue entry awaiting completion. It is set only in HandleSelfExecutableActivities and
    /// cleared by RemoveCurrentActivity.
    /// </summary>
    private MandatoryActivity _currentActivity;
    /// <summary>
    /// Points navigation at the condition's scene, then evaluates the condition every 0.1 seconds
    /// of scaled time through WaitForSeconds. When the condition holds, the entry is logged as
    /// executed and removed by its fullName, which moves the queue on.
    /// </summary>
    private IEnumerator WaitForCondition(IWaitForCondition waitForCondition, string activity)
    {
        const float ConditionCheckSecondsInterval = 0.1f;
        var waitSecond = new WaitForSeconds(ConditionCheckSecondsInterval);
        GlobalProperties.Set("Navigation/NavigateTo", waitForCondition.RelatedSceneName);
        while (!GlobalProperties.Evaluate(waitForCondition.Condition.Name, waitForCondition.Condition))
        {
            yield return waitSecond;
        }

        _activitiesExecutedInMajorPeriod.Add(activity);
        RemoveMandatoryActivity(activity);
        _waitForCondition = null;
    }

    /// <summary>
    /// Returns the head's fullName with prefix and parameters included, or empty when the queue is
    /// empty. GetNextMandatoryActivity returns the stripped name instead.
    /// </summary>
    public string GetCurrentMandatoryActivity()
    {
        if (CurrentMandatoryActivities.Count > 0)
        {
            return CurrentMandatoryActivities[0].fullName;
        }
        return string.Empty;
    }

    /// <summary>
    /// Tells the player why activityTryingToRun was refused. It acts only when the first entry of
    /// the front group is an Activity whose rule is a PromptActivity. If the child is away, not in
    /// a normal interaction, or at "Outside" or "OutsideStore", a notification is queued; otherwise
    /// a prompt dialogue event fires. Both look up the activity's own key first and fall back to
    /// "Default". A default notification equal to "DefaultNotification" is not shown.
    /// </summary>
    private void HandlePromptOfNextMandatory(string activityTryingToRun)
    {
        var nextMandatories = NextMandatoryActivities();

        if (nextMandatories.Count == 0)
            return;

        MandatoryActivity nextMandatory = nextMandatories[0];
        if(nextMandatory.type != MandatoryType.Activity)
        {
            return;
        }
        Activity nextAction = MyChildRules.Get<Activity>(nextMandatory.noParamName);

        if (!(nextAction is PromptActivity))
            return;

        PromptActivity promptActivity = nextAction as PromptActivity;
        AwayState awayState = GlobalProperties.Get<AwayState>("ChildAwayState", AwayState.Available);
        InteractionState interactionState = GlobalProperties.Get<InteractionState>("ChildInteractionState", InteractionState.Normal);

        if (awayState != AwayState.Available || interactionState != InteractionState.Normal || GlobalProperties.Get<string>("Place", null) == "Outside" || GlobalProperties.Get<string>("Place", null) == "OutsideStore")
        {
            string notification = null;
            if (promptActivity.PromptNotification.ContainsKey(activityTryingToRun))
            {
                notification = promptActivity.PromptNotification[activityTryingToRun];
            }
            else
            {
                notification = promptActivity.PromptNotification["Default"];
                if (notification == "DefaultNotification")
                {
                    return;
                }
            }
            Game.Find<UpperPanel>().QueueNotification<NoteNotification>(notification);
        }
        else
        {
            if (promptActivity.PromptDialogue.ContainsKey(activityTryingToRun))
            {
                GameEventService.Fire(promptActivity.PromptDialogue[activityTryingToRun], this);
            }
            else
            {
                GameEventService.Fire(promptActivity.PromptDialogue["Default"], this);
            }
        }
    }

    /// <summary>
    /// Checks run in this order and the first decisive one wins. Busy states (an active dialogue, a
    /// navigation switch or a shown drawing) refuse. Sharing a cost label with the last costed
    /// activity allows and skips all later checks. Failed restrictions refuse. A costed mandatory
    /// match must be in the front group with nothing started. A non-mandatory activity must leave
    /// time for the remaining entries. The cost must fit the major period. A navigation activity
    /// may be blocked by a prompt entry while an activity is started.
    /// </summary>
    public bool CanRunActivity(Activity activity, bool displayPrompt = true, bool log = true)
    {
        if (DialogueService.Instance.IsActive())
        {
            return false;
        }

        if(Navigation.IsNavigationSwitchInProgress())
        {
            return false;
        }

        if(GameManager.IsFindableDrawingBeingShown())
        {
            return false;
        }

        MajorTimePeriod currentMajorPeriod = GameTimeService.Instance.GetMajorTimePeriod();

        // RunActivity sets these labels for costed activities, and they are nulled at the start of
        // each day. A follow-up that shares one is also not charged by
        // UpdateMinorPeriodBasedOnActivityCost once a previous activity is recorded.
        if (_previousCostActivitySharedLabels != null)
        {
            // if we're trying to run another activity that shares the same label
            if (_previousCostActivitySharedLabels.Intersect(activity.SharedCostWithLabel).ToArray().Length > 0)
            {
                //we want to ignore restrictions and mandatory labels
                return true;
            }

        }


        if (!ActivityMeetRestrictions(activity, displayPrompt))
        {
            return false;
        }

        // If there is a mandatory then only allow activites that fulfils the mandatory category OR
        // has activity name
        // **we also return if the activty is already ongoing
        string mandatoryMatchName = GetMandatoryNameIfListedInCurrentMandatories(activity);
        // Zero-cost activities pass this gate even when they match a mandatory.
        if (string.IsNullOrEmpty(mandatoryMatchName) == false && activity.Cost > 0) // We don't care if we run activity that has no cost
        {
            if (_activeActivity != null)
            {
                return false;
            }

            if (CheckIfActivityIsHighestPriority(mandatoryMatchName) == false)
            {
                if (displayPrompt)
                {
                    HandlePromptOfNextMandatory(activity.Name);
                }
                return false;
            }
        }

        // We cannot run this activity when there the sum of minor periods would exceed the major period time
        // Example: 
        /*
         * Day config asks for 4 minutor periods in that first major period
         * I've specified PlayTablet has 1 minor cost, Eat has 1 minor cost, Play has 3 minor cost
         * 
         * In order to can't run anything but that category that is mandatory, then I know there is only 1 slot left, and mandatory is 3 minor periods long
         * for a total the next mandatory demands 4 minor periods to execute, which is exactly the demanded amount
        */
        if (CheckCanRunActivity(mandatoryMatchName, activity, currentMajorPeriod))
        {
            if (log)
            {
                Log.InfoRelease(Log.LogVerbosity.Normal, "DayConfig", "Unable to run activtiy \"" + activity.Name + "\", need to run next mandatory \"" + GetNextMandatoryActivity() + "\"", null);
            }

            if (displayPrompt)
            {
                HandlePromptOfNextMandatory(activity.Name);
                GameEventService.Fire("Utility/OutOfTimeWarning", ActivityService.Instance);
            }

            return false;
        }

        //If the minor period of the activity exceeds the major period it cannot be run as well
        if (GameTimeService.Instance.MinorPeriod + activity.Cost > currentMajorPeriod.NumMinorPeriods + 1)
        {
            // The check above lets an activity end at most one slot past the period. Example: with
            // 4 minor periods and MinorPeriod at 4, cost 1 gives 5 and is allowed, while cost 2
            // gives 6 and is refused. The out-of-time warning fires only when prompting.
            if (displayPrompt)
            {
                GameEventService.Fire("Utility/OutOfTimeWarning", ActivityService.Instance);
            }
            return false;
        }

        //similar to the Check because it tests if the navigation is blocked due to the activity
        if (activity is NavigationActivity)
        {
            NavigationActivity navActivity = activity as NavigationActivity;
            // Navigation blocking is only checked while a started activity is ongoing.
            if (_activeActivity != null)
            {
                if (IsNavigationBlockedByMandatory(navActivity, displayPrompt))
                {
                    return false;
                }
            }
        }

        return true;
    }
    /// <summary>
    /// Unknown names are refused. Logging stays at its default of true.
    /// </summary>
    public bool CanRunActivity(string activityName, bool displayPrompt = true)
    {
        Activity activity = MyChildRules.Get<Activity>(activityName);
        if (activity == null)
        {
            return false;
        }
        return CanRunActivity(activity, displayPrompt);

    }

    /// <summary>
    /// Returns true when the destination is barred by a prompt entry in the front group. Labels are
    /// expanded to their activities. If any PromptActivity among them neither blocks access to this
    /// activity nor blocks leaving the current place, navigation is allowed, as it is when there is
    /// no such activity. Leaving is blocked by a BlockedAccess entry made of "Leave" plus the
    /// current navigation's name. A destination already on the current path is also allowed, with
    /// no prompt.
    /// </summary>
    bool IsNavigationBlockedByMandatory(NavigationActivity activityTryingToRun, bool displayPrompt = true)
    {
        var next = NextMandatoryActivities();
        if (next.Count == 0)
            return false;

        var possNextActivities = GetActivitiesFromNamesAndLabels(next);

        if (possNextActivities.Count == 0)
            return false;

        bool noPromptWeStopYou = false;
        foreach (var act in possNextActivities)
        {
            PromptActivity pAct = act as PromptActivity;
            if (pAct == null)
            {
                continue;
            }

            noPromptWeStopYou = true;
            if (!PromptBlocksAccess(pAct, activityTryingToRun) && !PromptBlocksLeaving(pAct, NavigationService.Instance.GetNavigationByNavOrSceneName(GameTimeService.Instance.Place)))
            {
                return false;
            }
        }

        if (!noPromptWeStopYou)
        {
            return false;
        }

        //if the path already contains the current destination, we don't want a notifcation bark
        if (NavigationService.Instance.CurrentPathContainsNavigation(MyChildRules.GetAs<INavigation, Navigation>(activityTryingToRun.Navigation, false)))
        {
            return false;
        }

        if (displayPrompt)
        {
            HandlePromptOfNextMandatory(activityTryingToRun.Name); // Same as activity trying to run which is not the first activity
        }

        return true;
    }

    /// <summary>
    /// Expands Activity and Label entries into activity rules. A name that is a label key expands
    /// to all its activities, even on an Activity entry; any other name adds the single rule
    /// fetched from MyChildRules.
    /// </summary>
    private List<Activity> GetActivitiesFromNamesAndLabels(List<MandatoryActivity> next)
    {
        List<Activity> possNextActivities = new List<Activity>(next.Count);
        foreach (var mandatory in next)
        {
            if (mandatory.type != MandatoryType.Activity && mandatory.type != MandatoryType.Label)
            {
                continue;
            }
            if (CachedLabelActivityPairings.ContainsKey(mandatory.noParamName))
            {
                possNextActivities.AddRange(CachedLabelActivityPairings[mandatory.noParamName]);
            }
            else
            {
                possNextActivities.Add(MyChildRules.Get<Activity>(mandatory.noParamName));
            }
        }

        return possNextActivities;
    }

    /// <summary>
    /// True when a costed, non-mandatory activity would use time the remaining entries need.
    /// MinorPeriod starts at 1, so MinorPeriod - 1 slots are spent. Example: 4 minor periods,
    /// MinorPeriod 2, remaining entries costing 3 and an activity of cost 1 give 3 + 2 - 1 + 1 = 5
    /// &gt; 4, so it is refused. An empty queue or a zero cost never refuses.
    /// </summary>
    private bool CheckCanRunActivity(string mandatoryName, Activity activity, MajorTimePeriod currentMajorPeriod)
    {
        return string.IsNullOrEmpty(mandatoryName) && // Skip if we have a mandatory category
               activity.Cost > 0 && // Skip if no cost (do not limit amount of activites if no cost)
               _currentMandatories.Count > 0 && // Skip if no mandatories added yet or already removed
               CostOfAllMandatoryActivities() + GameTimeService.Instance.MinorPeriod - 1 + activity.Cost > currentMajorPeriod.NumMinorPeriods;
    }
    /// <summary>
    /// Slots left after reserving the remaining entries. Example: 4 periods, MinorPeriod 2 and
    /// entry cost 3 give 4 - (3 + 2 - 1) = 0. The result can be negative once the period is
    /// overfilled.
    /// </summary>
    public int MinorPeriodsFreeExcludingMandatoryActivities
    {
        get
        {
            return GameTimeService.Instance.GetMajorTimePeriod().NumMinorPeriods - (CostOfAllMandatoryActivities() + GameTimeService.Instance.MinorPeriod - 1);
        }
    }
    /// <summary>
    /// Uses the same budget as CheckCanRunActivity but without the zero-cost and empty-queue
    /// exemptions. So a zero-cost activity is refused only when the period is already overfilled. A
    /// non-empty mandatoryName always refuses.
    /// </summary>
    private bool CheckCanAddActivity(string mandatoryName, Activity activity, MajorTimePeriod currentMajorPeriod)
    {
        bool canAddActiviy = string.IsNullOrEmpty(mandatoryName) && // Skip if we have a mandatory category
               !(CostOfAllMandatoryActivities() + GameTimeService.Instance.MinorPeriod - 1 + activity.Cost > currentMajorPeriod.NumMinorPeriods); // If time has not been filled already

        return canAddActiviy;
    }

    /// <summary>
    /// Sums the costs of Activity and Label entries from CachedActivityLabelCosts, using a label's
    /// lowest cost. Macro, event, dialogue and wait entries count as 0. The sum is memoised until
    /// MandatoryActivitiesUpdated.
    /// </summary>
    private int CostOfAllMandatoryActivities()
    {
        if (_cachedCostOfAllMandatoryActivities < 0)
        {
            _cachedCostOfAllMandatoryActivities = _currentMandatories.Sum(t => 
            (t.type == MandatoryType.Activity || t.type == MandatoryType.Label) && CachedActivityLabelCosts[t.noParamName] > 0 ? CachedActivityLabelCosts[t.noParamName] : 0);
        }
        return _cachedCostOfAllMandatoryActivities;
    }

    /// <summary>
    /// Returns the cached list itself, so a caller that changes it changes the cache. Unknown
    /// labels get a fresh empty list.
    /// </summary>
    public List<Activity> GetActivitiesFromLabel(string mandatoryLabel)
    {
        if(CachedLabelActivityPairings.ContainsKey(mandatoryLabel))
            return CachedLabelActivityPairings[mandatoryLabel];
        else
            return new List<Activity>();
    }
    /// <summary>
    /// Same lookup, keyed by the entry's noParamName.
    /// </summary>
    public List<Activity> GetActivitiesFromLabel(MandatoryActivity mandatoryLabel)
    {
        if (CachedLabelActivityPairings.ContainsKey(mandatoryLabel.noParamName))
            return CachedLabelActivityPairings[mandatoryLabel.noParamName];
        else
            return new List<Activity>();
    }


    public bool IsLabel(string activityOrLabel)
    {
        return CachedLabelActivityPairings.ContainsKey(activityOrLabel);
    }

    /// <summary>
    /// Returns the entries whose priority equals the head's, in queue order; these may be done in
    /// any order. With validNamesAndLabelsOnly set, only the Activity and Label entries of that
    /// group are kept. Example: priorities [0, 0, 1, 0] give indexes 0, 1 and 3.
    /// </summary>
    private List<MandatoryActivity> NextMandatoryActivities(bool validNamesAndLabelsOnly = false)
    {
        List<MandatoryActivity> nextMandatories = new List<MandatoryActivity>();

        if (_currentMandatories.Count == 0)
            return nextMandatories;

        //Get all with the lowest priority
        int currLowestPriority = _currentMandatories[0].priority;
        foreach (MandatoryActivity mandatory in _currentMandatories)
        {
            if (mandatory.priority == currLowestPriority)
            {
                if (validNamesAndLabelsOnly == true)
                {
                    if (mandatory.type == MandatoryType.Activity || mandatory.type == MandatoryType.Label)
                    {
                        nextMandatories.Add(mandatory);
                    }
                }
                else
                {
                    nextMandatories.Add(mandatory);
                }
            }
        }
        return nextMandatories;
    }

    /// <summary>
    /// Matches each BlockedAccess entry against the activity's name and its labels.
    /// </summary>
    public bool PromptBlocksAccess(PromptActivity tAct, Activity activityToRun)
    {
        foreach (var blocked in tAct.BlockedAccess)
        {
            if (activityToRun.Name == blocked || activityToRun.Labels.Contains(blocked))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Only entries of the form "Leave" plus the navigation's name count, and the navigation must
    /// not be null.
    /// </summary>
    public bool PromptBlocksLeaving(PromptActivity tAct, Navigation navigation)
    {
        foreach (var blocked in tAct.BlockedAccess)
        {

            if ("Leave" + navigation.Name == blocked)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the name is served by the front priority group. That means either an entry whose
    /// noParamName equals it, or a Wait entry in the group while any loaded wait condition has that
    /// RelatedActivityName. An empty queue returns false.
    /// </summary>
    public bool CheckIfActivityIsHighestPriority(string inMmndatoryType)
    {
        if (AnyMandatoryActivities == false)
            return false;

        // Find the LOWEST priority meaning 0 is the start
        int lowestPriority = 0;
        lowestPriority = _currentMandatories[0].priority;

        // We then generate a list of all mandatories with the lowest priority(LIFO)
        List<MandatoryActivity> _currentPriorityMandatories = new List<MandatoryActivity>();
        foreach (MandatoryActivity mandatory in _currentMandatories)
        {
            if (mandatory.priority == lowestPriority)
            {
                _currentPriorityMandatories.Add(mandatory);
            }
        }

        // If we have some mandatories in that list we sweep over each mandatory to check for a label match
        if (_currentPriorityMandatories.Count > 0)
        {
            foreach (MandatoryActivity mandatory in _currentPriorityMandatories)
            {
                if (mandatory.type == MandatoryType.Wait)
                {
                    for (int i = 0; i < _waitForConditions.Count; i++)
                    {
                        if (inMmndatoryType == _waitForConditions[i].RelatedActivityName)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    if (mandatory.noParamName == inMmndatoryType)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public GameItem GetGameItemFromStartedActivityIfAny()
    {
        if (_startedActivityMandatory != null)
        {
            return _startedActivityMandatory.GetGameItemIfAny();
        }

        return null;
    }

    /// <summary>
    /// Begins a startable activity. If a front-group entry matches the name by noParamName, that
    /// entry is passed to Start and kept for item lookups; otherwise Start gets null. The entry is
    /// not removed here: StopActivity calls RunActivity, which charges time and removes it. For a
    /// non-startable name it returns before changing the started state.
    /// </summary>
    public void StartActivity(string activityName)
    {
        if (_activeActivity != null)
        {
            Log.Error("Activity", "Can't start a new activity while " + _activeActivity.Name + " is still ongoing", null);
            return;
        }

        // Get the mandatory with the highest priority from the current mandatory list
        MandatoryActivity startedMandatory = null;
        List<MandatoryActivity> possibleActivities = NextMandatoryActivities();
        foreach (MandatoryActivity mandatory in possibleActivities)
        {
            if (mandatory.noParamName == activityName)
            {
                startedMandatory = mandatory;
                _startedActivityMandatory = startedMandatory;
                break;
            }
        }

        Activity activity = MyChildRules.Get<Activity>(activityName);

        var startableActivity = activity as StartableActivity;

        if (startableActivity == null)
        {
            return;
        }

        startableActivity.Start(startedMandatory);
        _activeActivity = startableActivity;

        GlobalProperties.Set("IsOnGoingActivity", true, true);
        GlobalProperties.Set("CurrentActivity", _activeActivity.Name, true);
    }

    /// <summary>
    /// Clears _activeActivity before RunActivity, so the started-activity checks in CanRunActivity
    /// do not refuse the activity being finished. The given name is what gets stopped and run; it
    /// is not compared with the started one. For a non-startable name it returns with only
    /// _startedActivityMandatory cleared.
    /// </summary>
    public void StopActivity(string activityName)
    {
        if (_activeActivity == null)
        {
            Log.Warn("Activity", "Unable to stop activity " + activityName + " since there is no activity ongoing", null);
            return;
        }
        _startedActivityMandatory = null;

        Activity activity = MyChildRules.Get<Activity>(activityName);

        var startableActivity = activity as StartableActivity;
        if (startableActivity == null)
        {
            return;
        }

        _activeActivity = null;
        startableActivity.Stop();

        GlobalProperties.Set("IsOnGoingActivity", false, true);
        GlobalProperties.Set("CurrentActivity", string.Empty, true);

        RunActivity(activityName);
    }

    /// <summary>
    /// When true, UpdateMinorPeriodBasedOnActivityCost charges no time. The shared-label case still
    /// reports sharing.
    /// </summary>
    public bool ActivitiesAreFree = false;
    /// <summary>
    /// SharedCostWithLabel of the last costed activity run. An activity sharing any of these labels
    /// is neither charged nor checked against restrictions. Null at the start of each day.
    /// </summary>
    private List<string> _previousCostActivitySharedLabels;
    private Activity _previousActivity;
    /// <summary>
    /// Advances the minor period by the activity's cost. Example: MinorPeriod 2 and cost 3 call
    /// UpdateMinorPeriod(5). A zero or negative cost charges nothing. An activity sharing a label
    /// with the last costed one is free and sets sharingLastActivity. Both branches charge the same
    /// way; only the first allows the sharing exception.
    /// </summary>
    public void UpdateMinorPeriodBasedOnActivityCost(Activity activity, out bool sharingLastActivity)
    {
        sharingLastActivity = false;
        if (activity.Cost < 1)
        {
            return;
        }

        //if the day has already updated OR has just started then there will not be a previous cost' shared label
        if (_previousCostActivitySharedLabels != null && _previousCostActivitySharedLabels.Count > 0)
        {
            if (_previousActivity != null && _previousCostActivitySharedLabels.Count > 0 && _previousCostActivitySharedLabels.Intersect(activity.SharedCostWithLabel).ToArray().Length > 0)
            {
                sharingLastActivity = true;
                //then do not update the period
                return;
            }

            if (ActivitiesAreFree)
            {
                return;
            }

            GameTimeService.Instance.UpdateMinorPeriod(GameTimeService.Instance.MinorPeriod + activity.Cost);
        }
        else
        {
            //this is the first action of the day OR are continuing to do same thing
            if (ActivitiesAreFree)
            {
                return;
            }
            //else we don't care about common/similar things
            GameTimeService.Instance.UpdateMinorPeriod(GameTimeService.Instance.MinorPeriod + activity.Cost);
        }
    }

    /// <summary>
    /// Called when a new day is loaded, so the first costed activity of each day is always charged.
    /// </summary>
    public void SetPreviousCostActivitySharedLabelsToNull()
    {
        _previousCostActivitySharedLabels = null;
    }

    /// <summary>
    /// Runs an activity after checking CanRunActivity again without prompts. Refusals are logged,
    /// except "WashSink" and "WashTub", which are dropped silently. The mandatory match is taken
    /// before time is charged or Run is called, so queue changes made by those steps cannot alter
    /// it. Afterwards it logs the name for the period, notifies ActivityRunHandler objects, removes
    /// matched entries, keeps any promise on this activity and may advance the major period.
    /// </summary>
    public void RunActivity(string activityName)
    {
        if (!CanRunActivity(activityName, false))
        {
            if (activityName == "WashSink" || activityName == "WashTub")
            {
                return;
            }

            Log.Warn("Activity", "Trying to run activity \"" + activityName + "\" when not actually allowed\nCurrent mandatory activities is " + ActivityService.Instance.CurrentMandatoryActivities.Aggregate(string.Empty, (t, i) => t + i.fullName + " | ").TrimEnd(' ', '|'), null);
            return;
        }

        Activity activity = MyChildRules.Get<Activity>(activityName);

        string mandatoryMatchName = GetMandatoryNameIfListedInCurrentMandatories(activity);

        bool sharingLastCostWithOtherActivity = false;

        UpdateMinorPeriodBasedOnActivityCost(activity, out sharingLastCostWithOtherActivity);

        // Only costed activities set LastActivity and the shared labels, so free activities never
        // open a sharing window.
        if (activity.Cost > 0)
        {
            GlobalProperties.Set("LastActivity", activity.Name, true);
            _previousCostActivitySharedLabels = activity.SharedCostWithLabel;
        }

        activity.Run();

        if (_activitiesExecutedInMajorPeriod == null)
        {
            _activitiesExecutedInMajorPeriod = new List<string>();
        }

        _activitiesExecutedInMajorPeriod.Add(activity.Name);

        foreach (var activityMonitor in Game.FindAll<ActivityRunHandler>())
        {
            activityMonitor.OnActivityRun(activity.Name);
        }

        _previousActivity = activity;

        // A cost-sharing follow-up removes its match only when that entry is in the front group,
        // matched by fullName or noParamName. It returns before the promise and period-advance
        // steps. A match on "AnyActivity" removes nothing here.
        if (sharingLastCostWithOtherActivity)
        {
            if (mandatoryMatchName == "AnyActivity" && _previousActivity.Name == activity.Name)
            {
                return;
            }

            var mandatories = NextMandatoryActivities(true);
            for (int i = 0; i < mandatories.Count; i++)
            {
                if (mandatories[i].fullName == mandatoryMatchName || mandatories[i].noParamName == mandatoryMatchName)
                {
                    RemoveMandatoryActivity(mandatoryMatchName);
                    break;
                }
            }

            return;
        }

        if (!(activity is NavigationActivity))
            Log.InfoRelease(Log.LogVerbosity.Normal, "Activity", "Running activity '" + activity.Name + "'", null);

        // Costed matches are removed wherever they sit in the queue; free matches only when they
        // are in the front group.
        if (string.IsNullOrEmpty(mandatoryMatchName) == false)
        {
            if (activity.Cost > 0)
            {
                RemoveMandatoryActivity(mandatoryMatchName);
            }
            else
            {
                if (CheckIfActivityIsHighestPriority(mandatoryMatchName))
                {
                    RemoveMandatoryActivity(mandatoryMatchName);
                }
            }
        }

        // Keeping a promise fires KeptPromise. The lookup allows at most one promise per activity,
        // since SingleOrDefault throws on more.
        var metPromis = _currentPromisActivities.SingleOrDefault(x => x.PromisedActivity.Name == activityName);

        if (metPromis != null)
        {
            RemoveFulfilledPromise(metPromis.PromisedActivity.Name);
        }

        UpdateMajorPeriodIfPossible();
    }

    /// <summary>
    /// Moves to the next major period once the minor clock has passed its last slot. Example: with
    /// 4 minor periods, MinorPeriod 5 switches to the next period at minor period 1. This needs
    /// AutomaticRun and an empty queue. Remaining costed entries are logged as an error, while
    /// zero-cost ones hold the period silently. The rule is looked up as PeriodOfDay +
    /// "TimePeriod".
    /// </summary>
    private void UpdateMajorPeriodIfPossible()
    {
        var currPeriod = GameTimeService.Instance.PeriodOfDay + "TimePeriod";
        var timePeriod = MyChildRules.Get<IMajorTimePeriod>(currPeriod);
        if (GameTimeService.Instance.MinorPeriod > timePeriod.NumMinorPeriods)
        {
            // The major period has AutomaticRun, we know if we don't have it then we can't change it regardless of minor period
            if (timePeriod.AutomaticRun == false)
            {
                return;
            }

            if (_currentMandatories.Count > 0)
            {
                if (CostOfAllMandatoryActivities() > 0)
                {
                    Log.Error("DayConfig", "Unable to switch to major period, have mandatory activities left where some have cost. Remaining activities are: " + _currentMandatories.Aggregate(string.Empty, (t, i) => t + i.fullName + " | ").TrimEnd(' ', '|'),null);
                }
                return;
            }

            GameTimeService.Instance.UpdatePeriod(timePeriod.NextTimePeriod, 1);
        }
    }

    /// <summary>
    /// Returns the live list, which is cleared at each period load.
    /// </summary>
    public List<string> GetActivityLogInCurrentPeriod()
    {
        return _activitiesExecutedInMajorPeriod;
    }

    private List<string> _activitiesExecutedInMajorPeriod;
    /// <summary>
    /// Day number of the last load. The initial -1 makes the first load count as a new day.
    /// </summary>
    private int previousDay = -1;
    /// <summary>
    /// Rebuilds the queue for the current period. It clears the period's executed log, resets cost
    /// sharing on a new day and parses each configured entry; multi-word entries that fail to parse
    /// are dropped. In evening periods it adds a WriteLetter entry when documents are due. It then
    /// raises the update event and acts on the new head. ClearMandatoryActivities warns if old
    /// entries remain.
    /// </summary>
    public void LoadMandatoryActivities()
    {

        if (_activitiesExecutedInMajorPeriod == null)
        {
            _activitiesExecutedInMajorPeriod = new List<string>();
        }
        else
        {
            _activitiesExecutedInMajorPeriod.Clear();
        }
        DayConfig day = GameTimeService.Instance.CurrentDayConfig;

        if (previousDay != day.Day)
        {
            SetPreviousCostActivitySharedLabelsToNull();
            previousDay = day.Day;
        }

        List<KeyValuePair<string, int>> mandatoriesFromPeriod = day.MandatoryActivites[GameTimeService.Instance.PeriodOfDay];

        if (_currentMandatories == null)
        {
            _currentMandatories = new List<MandatoryActivity>(mandatoriesFromPeriod.Count);
        }
        else
        {
            ClearMandatoryActivities();
        }
        foreach (KeyValuePair<string, int> item in mandatoriesFromPeriod)
        {
            MandatoryActivity mandatory = CreateMandatory(item.Key, item.Value);

            if (mandatory != null)
            {
                _currentMandatories.Add(mandatory);
            }
        }


        // Add a write letter mandatory in the evening if documents are due
        if (GameTimeService.Instance.PeriodOfDay == TimeOfDayPeriod.Evening || GameTimeService.Instance.PeriodOfDay == TimeOfDayPeriod.EveningOvertime)
        {
            AddMandatoryWriteLetterIfDocumentsDue(mandatoriesFromPeriod);
        }

        MandatoryActivitiesUpdated();

        // Perform the next mandatory
        HandleNextMandatoryActivity();

    }

    /// <summary>
    /// Adds a WriteLetter entry, naming the first due document when there is one, if the time
    /// budget still allows it. It is added without notification. With a non-empty queue it goes in
    /// behind the head with the head's priority. LoadMandatoryActivities raises the update
    /// afterwards.
    /// </summary>
    private void AddMandatoryWriteLetterIfDocumentsDue(List<KeyValuePair<string, int>> mandatoriesFromPeriod)
    {
        DocumentInventory documentInventory = MyChildRules.GetAs<GameInventory, DocumentInventory>("DocumentsInventory");
        if (!documentInventory.HaveDueDateDocuments())
        {
            return;
        }
        string firstDueDocumentName = documentInventory.GetFirstDueDocumentName();

        // Check if mandatory are to be added
        Activity writeLetterActivity = MyChildRules.Get<Activity>("WriteLetter");
        if (writeLetterActivity != null)
        {
            // Add write letter as an mandatory if cost is not exceeded 
            if (CheckCanAddActivity(null, writeLetterActivity, GameTimeService.Instance.GetMajorTimePeriod()))
            {
                if (string.IsNullOrEmpty(firstDueDocumentName) == false)
                {
                    AddMandatoryActivity("WriteLetter " + firstDueDocumentName, true);
                }
                else
                {
                    AddMandatoryActivity("WriteLetter", true);
                }
            }
        }
    }

    /// <summary>
    /// Parses one entry. "#name" becomes an Event, or a Dialogue when the text contains "@";
    /// "*name" becomes a Wait with every "*" removed. A single word is an Activity or else a Label;
    /// anything else is logged and kept as Undefined. With several words, a leading macro keyword
    /// makes a Macro with an empty noParamName. Otherwise the first word must be an activity, and
    /// later words fill otherParams until the first game item or navigation, which is stored and
    /// ends the scan. Example: "Eat hot Soup" with Soup an item gives otherParams ["hot"] and
    /// gameItemParam "Soup".
    /// </summary>
    private MandatoryActivity CreateMandatory(string fullName, int priority)
    {
        MandatoryActivity newMandatory = new MandatoryActivity(fullName, priority);

        //we want to deal with external events, that are not tied to a game event but are instead events in their own right (that may be marked up as game events for detection at a later occurence)
        if (fullName.StartsWith("#"))
        {
            if (fullName.Contains("@"))
            {
                newMandatory.type = MandatoryType.Dialogue;
            }
            else
            {
                newMandatory.type = MandatoryType.Event;
            }

            newMandatory.noParamName = fullName.Substring(1);
            return newMandatory;
        }

        //we want to deal with conditions that must be fulfilled by events etc of their own right before we can continue with the dayconfig cycle
        if (fullName.StartsWith("*"))
        {
            newMandatory.type = MandatoryType.Wait;
            newMandatory.noParamName = fullName.Replace("*", string.Empty);
            return newMandatory;
        }

        string[] words = fullName.Split(' ');

        if (words.Length == 1)
        {
            if (MyChildRules.Contains<Activity>(words[0]))
            {
                newMandatory.type = MandatoryType.Activity;
                newMandatory.noParamName = words[0];
            }
            else if (CachedLabelActivityPairings.ContainsKey(words[0]))
            {
                newMandatory.type = MandatoryType.Label;
                newMandatory.noParamName = words[0];
            }
            else
            {
                Log.Error("Activity", "Problem with parsing mandatory activity, unseen setup with parsing \"" + fullName + "\"", null);
            }
        }
        else
        {
            //check macro keyword
            if (MacroSettings.Exists(words[0]))
            {
                newMandatory.type = MandatoryType.Macro;
                return newMandatory;
            }

            if (!MyChildRules.Contains<Activity>(words[0]))
            {
                Log.Error("Activity", "Problem with parsing mandatory activity, unseen setup with parsing \"" + fullName + "\"", null);
                return null;
            }
            else
            {
                newMandatory.type = MandatoryType.Activity;
                newMandatory.noParamName = words[0];

                for (int i = 1; i < words.Length; ++i)
                {
                    if (MyChildRules.Contains<GameItem>(words[i]))
                    {
                        newMandatory.gameItemParam = words[i];
                        break;
                    }
                    else if (MyChildRules.Contains<INavigation>(words[i]))
                    {
                        newMandatory.navigationParam = words[i];
                        break;
                    }
                    else
                    {
                        newMandatory.otherParams.Add(words[i]);
                    }
                }

                HandleGameItemParameterActivity(newMandatory);
            }
        }

        return newMandatory;
    }

    /// <summary>
    /// Runs after each queue change. With an empty queue it only tries to advance the major period.
    /// Otherwise it acts on the head, then prepares the Activity and Label entries of the front
    /// group. Removals made while acting on the head call back into here, so preparation also runs
    /// for each group reached along the way.
    /// </summary>
    public void HandleNextMandatoryActivity()
    {
        if (AnyMandatoryActivities == false)
        {
            UpdateMajorPeriodIfPossible();
            return;
        }

        // We need to run this before custom activites (such as takemedicine and getinbed)
        HandleSelfExecutableActivities();

        // Perform custom checks on next mandatory (if any need)
        HandleActivityRequirement(NextMandatoryActivities(true));
    }

    /// <summary>
    /// Abandons the head. It clears the started and dialogue state and removes the head, which acts
    /// on the next entry, then notifies.
    /// </summary>
    public void ClearCurrentMandatoryActivity()
    {
        _activeActivity = null;
        RemoveCurrentActivity(true);
        if (AnyMandatoryActivities)
        {
            RemoveMandatoryActivity(_currentMandatories[0].fullName);
        }
        MandatoryActivitiesUpdated();
    }

    /// <summary>
    /// Empties the queue without acting on any next entry. It also clears the navigation path and
    /// both activity trackers.
    /// </summary>
    public void ClearMandatoryActivities()
    {
        if (_currentMandatories.Count > 0)
        {
            Log.Warn("ActivityService", "There are remaining mandatory activities when clearing out.", null);
        }

        NavigationService.Instance.ClearPath();
        _currentMandatories.Clear();
        _activeActivity = null;
        RemoveCurrentActivity(true);
        MandatoryActivitiesUpdated();
    }

    /// <summary>
    /// Surfaces each entry's game item first. A Label with any non-navigation activity at an
    /// unlocked navigation is left alone. Otherwise each non-navigation activity of the label is
    /// prepared, except for "AnyActivity", which only warns. An Activity entry has its rule
    /// prepared.
    /// </summary>
    private void HandleActivityRequirement(IEnumerable<MandatoryActivity> activityLabels)
    {
        foreach (var mandatory in activityLabels)
        {
            HandleGameItemParameterActivity(mandatory, true);

            if (mandatory.type != MandatoryType.Label && mandatory.type != MandatoryType.Activity)
            {
                continue;
            }

            if (mandatory.type == MandatoryType.Label)
            {
                var activities = GetActivitiesFromLabel(mandatory);
                bool couldNotPrepareMandatoryLabel = false;
                foreach (var activity in activities)
                {
                    if (activity is NavigationActivity || string.IsNullOrEmpty(activity.Navigation))
                    {
                        continue;
                    }

                    var nav = MyChildRules.GetAs<INavigation, Navigation>(activity.Navigation, true);
                    if (nav.IsUnlocked())
                    {
                        couldNotPrepareMandatoryLabel = true;
                    }
                }

                if (couldNotPrepareMandatoryLabel)
                {
                    continue;
                }
                // code below is meant to take care of when a mandatory is not yet available
                if (mandatory.fullName == "AnyActivity")
                {
                    Log.Warn(Log.LogVerbosity.Normal, "Activity", "AnyActivity is set as next mandatory but there is no navigations unlocked", null);
                }
                else
                {
                    //prepare all mandatories
                    foreach (var activity in activities)
                    {
                        if (activity is NavigationActivity)
                        {
                            continue;
                        }
                        activity.Prepare();
                    }
                }
            }
            else
            {
                Activity activity = MyChildRules.Get<Activity>(mandatory.noParamName);

                if (activity == null)
                {
                    continue;
                }

                activity.Prepare();
            }
        }
    }

    /// <summary>
    /// Called after every change to _currentMandatories. It clears the per-activity match memo and
    /// marks the cost stale before listeners run, so they read fresh values.
    /// </summary>
    private void MandatoryActivitiesUpdated()
    {
        _cachedGetMandatoryNameQueryDictionary.Clear();
        _cachedCostOfAllMandatoryActivities = -1;
        OnMandatoryActivitiesUpdated.Invoke();
    }

    /// <summary>
    /// Adds a parsed entry. With a non-empty queue it is inserted at index 1 with the head's
    /// priority, so the head keeps running and the new entry joins its group, and no next-step
    /// handling runs. With an empty queue it becomes the head at priority 0 and, unless
    /// addWithoutNotifyingChange is set, is acted on at once. Entries that fail to parse are logged
    /// and dropped.
    /// </summary>
    private void AddMandatoryActivity(string activityName, bool addWithoutNotifyingChange = false)
    {
        if (_currentMandatories.Count > 0)
        {
            MandatoryActivity mandatory = CreateMandatory(activityName, _currentMandatories[0].priority);

            if (mandatory == null)
            {
                Log.Error("Activity", "Unable to add mandatory activity with name " + activityName + " since it failed to be created", null);
                return;
            }

            _currentMandatories.Insert(1, mandatory);
            MandatoryActivitiesUpdated();
        }
        else
        {
            MandatoryActivity mandatory = CreateMandatory(activityName, 0);

            if (mandatory == null)
            {
                Log.Error("Activity", "Unable to add mandatory activity with name " + activityName + " since it failed to be created", null);
                return;
            }

            _currentMandatories.Add(mandatory);

            if (addWithoutNotifyingChange)
            {
                return;
            }

            MandatoryActivitiesUpdated();
            HandleNextMandatoryActivity();
        }
    }
    /// <summary>
    /// Returns the head's noParamName. It is empty for macro entries and is the name without "#"
    /// for events and dialogues.
    /// </summary>
    public string GetNextMandatoryActivity()
    {
        int numMandatories = _currentMandatories.Count;
        if (numMandatories == 0)
        {
            return string.Empty;
        }

        MandatoryActivity firstMandatory = _currentMandatories.First();
        if (firstMandatory == null)
        {
            Log.Error("There are no NEXT mandatory activity at index 0", this);
            return string.Empty;
        }

        string name = firstMandatory.noParamName;
        return name;
    }

    /// <summary>
    /// Fails with an error when the head has no noParamName, such as a macro entry.
    /// </summary>
    public bool RemoveNextMandatoryActivity()
    {
        string mandatoryName = GetNextMandatoryActivity();
        if (string.IsNullOrEmpty(mandatoryName))
        {
            Log.Error("Activity", "Mandatory activity was null", this);
            return false;
        }
        RemoveMandatoryActivity(mandatoryName);
        return true;
    }

    /// <summary>
    /// Removes the head if it matches inKey by fullName or noParamName, otherwise the first match
    /// anywhere, warning when the removal is out of order. Each removal notifies and calls
    /// HandleNextMandatoryActivity, which may remove further entries in turn. The navigation path
    /// is cleared even when nothing matches.
    /// </summary>
    private void RemoveMandatoryActivity(string inKey)
    {
        NavigationService.Instance.ClearPath();
        Log.InfoRelease(Log.LogVerbosity.Normal, "Activity", "Removing mandatory activity: " + inKey, null);
        if (_currentMandatories.Count == 0)
        {
            Log.Warn(Log.LogVerbosity.Normal, "No mandatories left but tried removing mandatory activity: " + inKey, this);
            return;
        }

        bool nextMandatory = _currentMandatories[0].fullName == inKey || _currentMandatories[0].noParamName == inKey;
        if (nextMandatory)
        {
            _currentMandatories.RemoveAt(0);
            MandatoryActivitiesUpdated();
            HandleNextMandatoryActivity();
            return;
        }

        Log.Warn(Log.LogVerbosity.Normal, "Completed mandatory but it was not the next activity! " + inKey, this);
        MandatoryActivity firstElem = _currentMandatories[0];
        for (int i = 0; i < _currentMandatories.Count; i++)
        {
            if (_currentMandatories[i].fullName == inKey || _currentMandatories[i].noParamName == inKey)
            {
                MandatoryActivity foundMand = _currentMandatories[i];
                if (foundMand.priority != firstElem.priority)
                {
                    Log.Warn(Log.LogVerbosity.Normal, "Activity", "This activity is running out of order, since the first activity had a higher priority: '" + foundMand.fullName + "'", this);
                }
                _currentMandatories.RemoveAt(i);
                MandatoryActivitiesUpdated();
                HandleNextMandatoryActivity();
                break;
            }
        }
    }

    private void RemovePromisActivity(PromiseActivity activity)
    {
        _currentPromisActivities.Remove(activity);
    }


    /// <summary>
    /// Returns the name a queued entry would be matched by for this activity. That is its own name
    /// (case-sensitive), one of its labels (ignoring case and returned as the activity spells it),
    /// or, for a Wait entry, a loaded condition's RelatedActivityName. Entries are scanned in queue
    /// order, not just the front group, and the first hit wins. Results, empty ones included, are
    /// memoised per activity.
    /// </summary>
    public string GetMandatoryNameIfListedInCurrentMandatories(Activity activity)
    {
        if (_cachedGetMandatoryNameQueryDictionary.ContainsKey(activity))
        {
            return _cachedGetMandatoryNameQueryDictionary[activity];
        }
        for (int i = 0; i < _currentMandatories.Count; ++i)
        {
            MandatoryActivity mandatory = _currentMandatories[i];

            //Activity needs Name match
            if (mandatory.noParamName == activity.Name)
            {
                _cachedGetMandatoryNameQueryDictionary.Add(activity, activity.Name);
                return activity.Name;
            }

            //Or a Label
            for (int j = 0; j < activity.LabelList.Count; ++j)
            {
                string currLabel = activity.LabelList[j];
                if (mandatory.noParamName.Equals(currLabel, StringComparison.OrdinalIgnoreCase))
                {
                    _cachedGetMandatoryNameQueryDictionary.Add(activity, currLabel);
                    return currLabel;
                }
            }
            if (mandatory.type == MandatoryType.Wait)
            {
                for (int j = 0; j < _waitForConditions.Count; j++)
                {
                    var relatedWaitForCondition = _waitForConditions[j];
                    if (activity.Name == relatedWaitForCondition.RelatedActivityName)
                    {
                        _cachedGetMandatoryNameQueryDictionary.Add(activity, relatedWaitForCondition.RelatedActivityName);
                        return relatedWaitForCondition.RelatedActivityName;
                    }
                }
            }
        }
        _cachedGetMandatoryNameQueryDictionary.Add(activity, string.Empty);
        return string.Empty;
    }

    /// <summary>
    /// Queues an activity or label by name after the time-budget check. For a label, the first of
    /// its cheapest activities is used for the check only; the label name itself is queued. Unknown
    /// or empty names are logged and ignored.
    /// </summary>
    public void AddActivity(string activityName)
    {
        Activity activity = null;
        //this is a special case for when reading from mandatory table
        //which needs to be converted into a label already during checks, parse activity name to use activity or label
        if (IsLabel(activityName))
        {
            var m = GetActivitiesFromLabel(activityName);
            int minLabelCost = m.Min(x => x.Cost);
            activity = m.First(x=>x.Cost == minLabelCost);
        }
        else
        {
            activity = MyChildRules.Get<Activity>(activityName);
        }

        if (string.IsNullOrEmpty(activityName) || activity == null)
        {
            Log.Warn("Activity", "Activity name sent for added is empty or non-valid name, value is \"" + activityName + "\"", null);
            return;
        }

        //Only add the activity if cost is not exceeded 
        if (!CheckCanAddActivity(null, activity, GameTimeService.Instance.GetMajorTimePeriod()))
        {
            return;
        }

        AddMandatoryActivity(activityName, false);
    }

    /// <summary>
    /// Removes every "#" before checking that the event exists, then adds one back. The entry
    /// becomes a Dialogue only when the name contains "@"; otherwise CreateMandatory makes it an
    /// Event.
    /// </summary>
    public void AddDialogue(string dialogueName)
    {
        dialogueName = dialogueName.Replace("#", string.Empty);

        if (!GameEventService.Exists(dialogueName))
        {
            Log.Error("Unable to add dialogue " + dialogueName + " as it doesn't exist", (UnityEngine.Object)null);
            return;
        }

        AddMandatoryActivity("#" + dialogueName, false);
    }


    /// <summary>
    /// Parses period case-insensitively with Enum.Parse, which throws on an unknown name.
    /// "Undefined" or the current period removes from the live queue. Any other period edits that
    /// period's list in the current day config, so the change is seen when that period loads. Only
    /// names of Activity rules are accepted.
    /// </summary>
    public void RemoveActivity(string activityName, string period = "Undefined")
    {

        TimeOfDayPeriod parsedPeriod = (TimeOfDayPeriod)Enum.Parse(typeof(TimeOfDayPeriod), period, true);

        if (string.IsNullOrEmpty(activityName) || MyChildRules.Get<Activity>(activityName) == null)
        {
            Log.Warn("Activity", "Activity name sent for removal is empty or non-valid name, value is \"" + activityName + "\"", null);
            return;
        }

        // Remove from current period
        if (parsedPeriod == TimeOfDayPeriod.Undefined || parsedPeriod == GameTimeService.Instance.PeriodOfDay)
        {
            RemoveActivityFromCurrentPeriod(activityName);
        }

        // Remove from future period
        else
        {
            RemoveActivityFromFuturePeriod(activityName, parsedPeriod);
        }
    }

    /// <summary>
    /// Edits the day config's list in place and removes only the first entry whose text equals the
    /// name.
    /// </summary>
    private static void RemoveActivityFromFuturePeriod(string activityName, TimeOfDayPeriod wanteDayPeriod)
    {
        DayConfig day = GameTimeService.Instance.CurrentDayConfig;
        List<KeyValuePair<string, int>> mandatoriesFromPeriod = day.MandatoryActivites[wanteDayPeriod];

        for (int i = 0; i < mandatoriesFromPeriod.Count; i++)
        {
            if (mandatoriesFromPeriod[i].Key == activityName)
            {
                mandatoriesFromPeriod.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Matches fullName exactly, so entries with parameters are not found by the bare name.
    /// </summary>
    private void RemoveActivityFromCurrentPeriod(string activityName)
    {
        for (int i = 0; i < _currentMandatories.Count; i++)
        {
            if (_currentMandatories[i].fullName == activityName)
            {
                RemoveMandatoryActivity(activityName);
                break;
            }
        }
    }

    /// <summary>
    /// True when a promise exists on the activity that the name resolves to through the rules.
    /// </summary>
    public bool PromiseExist(string inPromise)
    {
        Activity act = MyChildRules.Get<Activity>(inPromise);
        if (act == null)
        {
            return false;
        }

        foreach (var promiseAct in _currentPromisActivities)
        {
            if (promiseAct.PromisedActivity.Name == act.Name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Needs an IPromiseActivity rule named after the activity plus "Promise". A period count takes
    /// precedence over days, and when both are zero no promise is made. Example: a rule with
    /// numOfMajorPeriods 2 creates a promise with numOfMajorPeriods = 2. The promise is initialised
    /// before it is added.
    /// </summary>
    public void AddPromise(string inPromise)
    {
        // Check if the activity exist
        Activity activity = MyChildRules.Get<Activity>(inPromise);
        if (activity == null)
        {
            return;
        }

        // Get the activity promise activity based on name
        string promiseName = activity.Name + "Promise";
        IPromiseActivity promiseActivity = MyChildRules.Get<IPromiseActivity>(promiseName);
        if (promiseActivity == null)
        {
            return;
        }

        // Determine what type of promise is being made
        string type = string.Empty;
        int promisedAmount = 0;
        if (promiseActivity.numOfMajorPeriods > 0)
        {
            type = "period";
            promisedAmount = promiseActivity.numOfMajorPeriods;
        }
        else if (promiseActivity.days > 0)
        {
            type = "day";
            promisedAmount = promiseActivity.days;
        }

        // Now we can add the activity to the list of promises
        PromiseActivity createdActivity = null;
        if (promisedAmount > 0 && !string.IsNullOrEmpty(type))
        {
            switch (type.ToLower())
            {
                case "day":
                    createdActivity = new PromiseActivity() { Name = activity.Name, days = promisedAmount };
                    break;
                case "period":
                    createdActivity = new PromiseActivity() { Name = activity.Name, numOfMajorPeriods = promisedAmount };
                    break;
            }
        }

        if (createdActivity != null)
        {
            createdActivity.Init();
            _currentPromisActivities.Add(createdActivity);
        }
    }

    /// <summary>
    /// Fires BrokenPromise only when the promise exists.
    /// </summary>
    public void RemoveBrokenPromise(string promise)
    {
        if (!PromiseExist(promise)) return;
        GameEventService.Fire("BrokenPromise", this);
        RemovePromise(promise);
    }

    private void RemoveFulfilledPromise(string promise)
    {
        GameEventService.Fire("KeptPromise", this);
        RemovePromise(promise);
    }

    /// <summary>
    /// Clears the promise duration's expiry callback before dropping the promise from the list.
    /// </summary>
    public void RemovePromise(string promise)
    {
        var matchingPromise = _currentPromisActivities.SingleOrDefault(x => x.PromisedActivity.Name == promise);
        if (matchingPromise != null)
        {
            matchingPromise.duration.expiredCallback = null;
            _currentPromisActivities.Remove(matchingPromise);
        }
    }

    /// <summary>
    /// Pairs a restriction check with the prompt dialogue to run when it fails; an empty string
    /// means no prompt.
    /// </summary>
    struct RestrictionWithPossiblePrompt
    {
        public ValidRestriction validRestriction;
        public string promptDialogue;
    };

    delegate bool ValidRestriction();

    /// <summary>
    /// Progress of WaitForDialogueEvent, reset to Inactive by OnDialogueFinished.
    /// </summary>
    private enum WaitDialogueState
    {
        Inactive,
        Pending,
        Active,
    }
}
}
