/*
 * Adds game-specific sections to the SRDebugger system info panel. When a game loads, it registers
 * one filler method per category, and each filler builds labelled entries through the two AddEntry
 * overloads. Entries given a delegate can be re-read later by the debugger. Entries given a plain
 * value, or a delegate that returns a local computed up front, show the state as it was when the
 * filler ran. Most values are read from GlobalProperties keys or from service singletons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using SRDebugger;
using SRDebugger.Services;
using UnityEngine;
using GameTime = PRIBEVAN.GameTime;

/// <summary>
/// A managed behaviour whose only link to the debugger is the set of fillers registered in
/// OnGameLoaded. The private category strings below are the channel names that both the
/// registration calls and every AddEntry call pass.
/// </summary>
public class SRDebuggerExtension : ManagedBehaviour
    {
        #region Constants

        private const string Category_GameState = "Game State";

        private const string Category_Live2D = "Live2D";

        private const string Category_Live2D_Params = "Live2D Params";

        private const string Category_ChapterChoices = "Chapter choices";

        private const string Category_Dialogue = "Dialogue";

        private const string Category_Expression = "Expression";

        private const string Category_BuffProgress = "Buff Progress";

        private const string Category_BuffInfluence = "Buff Influence";

        private const string Category_HopeAndCrisis = "HopeAndCrisis";

        private const string Category_PlayerInventory = "PlayerInventory";

        private const string Category_DocumentInventory = "DocumentInventory";

        private const string Category_Navigation="Navigation";

        private const string Category_GameSettings = "Game Settings";

        private const string Category_ResourceHandling = "Resource handling";

        private const string Category_BuildInfo_ScriptableObject = "Build Info ScriptableObject";

        private const string Category_BuildInfo_JSON = "Build Info JSON";

        #endregion

        #region fields

        /// <summary>
        /// Starts false and is set once the ServiceManager reports its first finished pulse, after
        /// which Update returns immediately.
        /// </summary>
        private bool hasSentInUpdate;

        #endregion

        #region monobehaviour

        void Update()
        {
            // Once the flag has been set, no later frame reads ServiceManager again.
            if (hasSentInUpdate)
            {
                return;
            }

            // Also wait until ServiceManager started
            if (ServiceManager.Instance.FinishedPulse == false)
            {
                return;
            }

            // Reached only on the first frame where FinishedPulse is true, so the flag is set
            // exactly once.
            hasSentInUpdate = true;
        }

        #endregion

        /// <summary>
        /// The base call runs first, so any set-up in ManagedBehaviour happens before the fillers
        /// are handed to SRDebug.
        /// </summary>
        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            // Each method is paired with its own category constant, so a filler and the entries it
            // adds share one channel name.
            SRDebug.Instance.AddSystemInfoFiller(AddGameSettingsInfo, Category_GameSettings);
            SRDebug.Instance.AddSystemInfoFiller(AddGameInfo, Category_GameState);
            SRDebug.Instance.AddSystemInfoFiller(AddLive2DInfo, Category_Live2D);
            SRDebug.Instance.AddSystemInfoFiller(AddLive2DParamsInfo, Category_Live2D_Params);
            SRDebug.Instance.AddSystemInfoFiller(AddChapterChoicesInfo, Category_ChapterChoices);
            SRDebug.Instance.AddSystemInfoFiller(AddDialogueInfo, Category_Dialogue);
            SRDebug.Instance.AddSystemInfoFiller(AddExpressionInfo, Category_Expression);
            SRDebug.Instance.AddSystemInfoFiller(AddPlayerInventory, Category_PlayerInventory);
            SRDebug.Instance.AddSystemInfoFiller(AddDocumentsInventory, Category_DocumentInventory);
            SRDebug.Instance.AddSystemInfoFiller(AddBuffProgress, Category_BuffProgress);
            SRDebug.Instance.AddSystemInfoFiller(AddBuffInfluence, Category_BuffInfluence);
            SRDebug.Instance.AddSystemInfoFiller(AddHopeAndCrisis, Category_HopeAndCrisis);
            SRDebug.Instance.AddSystemInfoFiller(AddNavigationInfo, Category_Navigation);
            SRDebug.Instance.AddSystemInfoFiller(AddResourceHandlingInfo, Category_ResourceHandling);
        }

        /// <summary>
        /// Stores the value as it is at the moment of the call, so the entry keeps showing that
        /// snapshot.
        /// </summary>
        public void AddEntry(string name, object value, string channel, bool isPrivate = false)
        {
            var newValue = InfoEntry.Create(name, value, isPrivate);
            SRDebug.Instance.AddSystemInfo(newValue, channel);
        }
        /// <summary>
        /// Passes the delegate rather than its result, so the shown value is produced when the
        /// debugger reads the entry and follows later game changes.
        /// </summary>
        public void AddEntry(string name, Func<object> value, string channel, bool isPrivate = false)
        {
            var newValue = InfoEntry.Create(name, value, isPrivate);
            SRDebug.Instance.AddSystemInfo(newValue, channel);
        }
        public void AddBuildInformationScriptable(bool prettyPrint = false)
        {
        }
        public void AddGameSettingsInfo(bool prettyPrint = false)
        {
            // Every entry here uses a lambda, so volume and language changes made after
            // registration are still reflected.
            AddEntry("Volume SFX", () => SoundService.Instance.GetSFXVolume(), Category_GameSettings, false);
            AddEntry("Volume Music", () => SoundService.Instance.GetMusicVolume(), Category_GameSettings, false);
            AddEntry("Language", () => LocalisationService.Instance.Language, Category_GameSettings, false);
        }
        public void AddGameInfo(bool prettyPrint = false)
        {
            AddEntry("Scene", () => GlobalProperties.Get<string>("Place"), Category_GameState, false);
            // Reads the day as an int and converts it to a string inside the lambda, so the
            // conversion is redone on each read.
            AddEntry("Day", () => GlobalProperties.Get<int>("Day").ToString(), Category_GameState, false);
            AddEntry("NamedDay", () => GlobalProperties.Get<string>("NamedDay").ToString(), Category_GameSettings, false);
            AddEntry("IsNotificationActive", () => WaitForNotificationExecutor.IsActive, Category_GameState, false);
            AddEntry("MajorPeriod", () => GlobalProperties.Get<GameTime.TimeOfDayPeriod>("PeriodOfDay").ToString(), Category_GameState, false);
            AddEntry("MinorPeriod", () => GlobalProperties.Get<int>("MinorPeriod").ToString(), Category_GameState, false);
            // Evaluates to true only when more than zero minor periods are free once mandatory
            // activities are excluded.
            AddEntry("HasTimeForRandomActivity", () => (ActivityService.Instance.MinorPeriodsFreeExcludingMandatoryActivities > 0), Category_GameState, false);
            // Each full name gets " | " appended, and TrimEnd then strips the trailing separator.
            // For example, activities A and B give "A | B | ", which becomes "A | B". An empty
            // list gives an empty string.
            AddEntry("Mandatory", () => ActivityService.Instance.CurrentMandatoryActivities.Aggregate(string.Empty, (t, i) => t + i.fullName + " | ").TrimEnd(' ', '|'), Category_GameState, false);
            AddEntry("OriginalMandatoryInPeriod", () => ActivityService.Instance.MandatoriesInCurrentPeriod().Aggregate(string.Empty, (t, i) => t + i + " | ").TrimEnd(' ', '|'), Category_GameState, false);
            // The null test runs once, when the filler runs. If the log is null at that moment,
            // the entry is not added at all, even if a log appears later.
            if (ActivityService.Instance.GetActivityLogInCurrentPeriod() != null)
                AddEntry("ActivityLogInPeriod", () => ActivityService.Instance.GetActivityLogInCurrentPeriod().Aggregate(string.Empty, (t, i) => t + i + " | ").TrimEnd(' ', '|'), Category_GameState, false);
        }
        public void AddLive2DInfo(bool prettyPrint = false)
        {
            AddEntry("Chosen child", () => GlobalProperties.Get<string>("ChosenCharacter"), Category_Live2D, false);
            AddEntry("Child Away State", () => GlobalProperties.Get<AwayState>("ChildAwayState").ToString(), Category_Live2D, false);
            AddEntry("Interaction State", () => GlobalProperties.Get<InteractionState>("ChildInteractionState"), Category_Live2D, false);
            AddEntry("Motion", () => GlobalProperties.Get<Motion>("Motion"), Category_Live2D, false);
            AddEntry("Mood", () => GlobalProperties.Get<Mood>("Mood"), Category_Live2D, false);
            AddEntry("AreMotionsQueued", () => Live2DController.AreMotionsQueued, Category_Live2D, false);
            AddEntry("StomachFull", () => GlobalProperties.Get<float>("StomachFull"), Category_Live2D, false);
            AddEntry("CleanlinessFace", () => GlobalProperties.Get<float>("CleanlinessFace"), Category_Live2D, false);
            AddEntry("CleanlinessBody", () => GlobalProperties.Get<float>("CleanlinessBody"), Category_Live2D, false);
            AddEntry("CleanlinessClothes", () => GlobalProperties.Get<float>("CleanlinessClothes"), Category_Live2D, false);
            AddEntry("Distrust", () => GlobalProperties.Get<int>("Distrust"), Category_Live2D, false);
            AddEntry("Hardened", () => GlobalProperties.Get<int>("Hardened"), Category_Live2D, false);
        }
        public void AddLive2DParamsInfo(bool prettyPrint = false)
        {
            // Returns before adding anything when no model is loaded or the model has no
            // parameters.
            LAppModel model = Live2DManager.Instance.Live2DController.GetModel();
            if (model == null)
                return;
            var parameters = model.Params;
            if (parameters.Count == 0)
                return;
            foreach (KeyValuePair<string, float> pair in parameters)
            {
                // Each parameter value is passed directly, not as a lambda, so the list shows the
                // values from when the filler ran.
                AddEntry(pair.Key, pair.Value, Category_Live2D_Params, false);
            }
        }
        public void AddChapterChoicesInfo(bool prettyPrint = false)
        {
            // All chapter entries re-read GlobalProperties on each access. The boolean flags are
            // shown through ToString, as "True" or "False".
            AddEntry("Current chapter", () => GlobalProperties.Get<string>("Chapter"), Category_ChapterChoices, false);
            AddEntry("Ch1BackPackBought", () => GlobalProperties.Get<bool>("Ch1BackPackBought").ToString(), Category_ChapterChoices, false);
            AddEntry("Ch1ExplainAboutParentsGermanKid", () => GlobalProperties.Get<bool>("Ch1ExplainAboutParentsGermanKid").ToString(), Category_ChapterChoices, false);
            AddEntry("Ch1WarnStrangeWords", () => GlobalProperties.Get<bool>("Ch1WarnStrangeWords").ToString(), Category_ChapterChoices, false);
            AddEntry("Ch2ExplainNazi", () => GlobalProperties.Get<bool>("Ch2ExplainNazi").ToString(), Category_ChapterChoices, false);
            AddEntry("Ch2ForgetAboutLiv", () => GlobalProperties.Get<bool>("Ch2ForgetAboutLiv").ToString(), Category_ChapterChoices, false);
            AddEntry("Ch2Distrustful", () => GlobalProperties.Get<bool>("Ch2Distrustful").ToString(), Category_ChapterChoices, false);
            AddEntry("Ch3MotherLetter", () => GlobalProperties.Get<bool>("Ch3MotherLetter").ToString(), Category_ChapterChoices, false);
            AddEntry("Ch3TrustFriends", () => GlobalProperties.Get<bool>("Ch3TrustFriends").ToString(), Category_ChapterChoices, false);
            AddEntry("Ch3TrustTeacher", () => GlobalProperties.Get<bool>("Ch3TrustTeacher").ToString(), Category_ChapterChoices, false);
            AddEntry("Ch4OutFoxed", () => GlobalProperties.Get<bool>("Ch4OutFoxed").ToString(), Category_ChapterChoices, false);
            AddEntry("Ch4AdviceStayHome", () => GlobalProperties.Get<bool>("Ch4AdviceStayHome").ToString(), Category_ChapterChoices, false);
            AddEntry("Ch4FatherInfo", () => GlobalProperties.Get<bool>("Ch4FatherInfo").ToString(), Category_ChapterChoices, false);
            AddEntry("Ch5ToldGrandparentsOff", () => GlobalProperties.Get<bool>("Ch5ToldGrandparentsOff").ToString(), Category_ChapterChoices, false);
            AddEntry("Ch5BoughtFlag", () => GlobalProperties.Get<bool>("Ch5BoughtFlag").ToString(), Category_ChapterChoices, false);
            AddEntry("Ch5RefuseParade", () => GlobalProperties.Get<bool>("Ch5RefuseParade").ToString(), Category_ChapterChoices, false);
       }
        public void AddDialogueInfo(bool prettyPrint = false)
        {
            AddEntry("DialoguePosition", () => DialogueService.Instance.GetDebugPosition(), Category_Dialogue, false);
            // This line and the GameManager checks below pass plain values, so they are fixed when
            // the filler runs. DialoguePosition and IsWaiting use lambdas and stay live.
            AddEntry("IsExecuting", DialogueService.Instance.IsActive(), Category_Dialogue, false);
            AddEntry("IsWaiting", () => WaitForExecutor.IsWaiting, Category_Dialogue, false);
            AddEntry("CanRun", GameManager.Instance.CanDialogueRun(), Category_Dialogue, false);
            AddEntry("IsLive2DActive", GameManager.Instance.IsLive2DActive(), Category_Dialogue, false);
            AddEntry("IsChildPresent", GameManager.Instance.IsChildPresent(), Category_Dialogue, false);
            AddEntry("CanTalk", GameManager.Instance.CanTalkToChild(), Category_Dialogue, false);
            AddEntry("IsChildPassive", GameManager.Instance.IsChildPassive(), Category_Dialogue, false);
        }
        public void AddExpressionInfo(bool prettyPrint = false)
        {
            AddEntry("DominantState", () => CharacterMoodMatrix.Instance.CurrentDominantState, Category_Expression, false);
            AddEntry("DominantStrength", () => CharacterMoodMatrix.Instance.CurrentEmotionStrength, Category_Expression, false);
            AddEntry("ChasingState", () => CharacterMoodMatrix.Instance.CurrentChasingState, Category_Expression, false);
            AddEntry("ChasingStrength", () => CharacterMoodMatrix.Instance.CurrentChasingState, Category_Expression, false);
            AddEntry("CurrentExpression", () => GlobalProperties.Get<Mood>("Mood"), Category_Expression, false);
            AddEntry("ExpressionStrength", () => CharacterMoodMatrix.Instance.EmotionalStrength, Category_Expression, false);
            AddEntry("AreExpressionsAvailable", () => Character.CanChangeExpressionToGradualBuff, Category_Expression, false);
            // Shows true unless the child's interaction state is currently Sleeping.
            AddEntry("NotSleeping", () => !(GlobalProperties.Get<InteractionState>("ChildInteractionState") ==
                                            InteractionState.Sleeping), Category_Expression, false);
            AddEntry("NotDrowsy", () => !(GlobalProperties.Get<Mood>("Mood") == Mood.Drowsy), Category_Expression, false);
            // Inverts the lock flag, so true means expressions are not locked.
            AddEntry("NotLocked", () => !GlobalProperties.Get<bool>("Live2D/IsExpressionLocked"), Category_Expression, false);


        }
        public void AddBuffProgress(bool prettyPrint = false)
        {
            // Adds one entry per trait, labelled with the trait's Name.
            foreach (Trait trait in CharacterMoodMatrix.Instance.Traits)
            {
                var value = trait.GetTimeRemainingString(); // When accessed dynamically the result is different
                // The lambda returns the local captured just above, and each iteration has its own
                // copy. The debugger therefore shows the remaining-time string from when the
                // filler ran, not one recomputed on access.
                AddEntry(trait.Name, () => value, Category_BuffProgress, false);
            }
        }
        public void AddBuffInfluence(bool prettyPrint = false)
        {
            var character = Game.Find<Character>();
            // Passing true includes CharacterState components on inactive child objects as well as
            // active ones.
            var states = character.gameObject.GetComponentsInChildren<CharacterState>(true).ToList();
            // Compares b to a, so states are ordered from strongest to weakest. For example,
            // strengths 0.2 and 0.7 list the 0.7 state first.
            states.Sort((a, b) => b.Evaluator.GetStrength().CompareTo(a.Evaluator.GetStrength()));
            foreach (var state in states)
            {
                var name = state.PropertyName;
                // Only in pretty mode is the state matching the character's current state wrapped
                // in a yellow rich-text tag. In plain mode names are left untouched.
                if (prettyPrint && name == character.GetCurrentState().PropertyName)
                {
                    name = "<color=yellow>" + name + "</color>";
                }
                var propertyName = state.PercentagePropertyName;
                string output = string.Empty;
                if (!prettyPrint)
                {
                    // Builds the state's stored percentage followed by each debug contribution as
                    // "key (value) ". For example, 0.5 with {Hunger: 0.3} gives "0.5 - Hunger
                    // (0.3) ".
                    output = GlobalProperties.Get<float>(propertyName) + " - " + state.Evaluator.DebugValues.Aggregate(string.Empty,
                        (s, f) => s + f.Key + " (" + f.Value + ") ");
                }
                else
                {
                    // Same layout as the plain branch, but each contribution is coloured: green
                    // when its value is zero or more, red when negative.
                    output = GlobalProperties.Get<float>(propertyName) + " - " + state.Evaluator.DebugValues.Aggregate(string.Empty,
                        (s, f) => s + (f.Value >= 0 ? "<color=green>" : "<color=red>") + f.Key + " (" + f.Value + ")</color> ");
                    
                }
                // The output string is computed once per filler run, so the entry does not follow
                // later changes in influence.
                AddEntry(name, () => output, Category_BuffInfluence, false);
            }
        }
        public void AddHopeAndCrisis(bool prettyPrint = false)
        {
            // Adds nothing until HopeService is initialized, which keeps the calls below from
            // running too early.
            if (!HopeService.Instance.IsInitialized)
                return;
            // Passes a string built now, so the hope values are a snapshot from when the filler
            // ran.
            AddEntry("HopeLost", HopeService.Instance.HopeLost + " -> " + HopeService.Instance.GetHopeLostDetailedInfo(), Category_HopeAndCrisis, false);

            // Joins all crisis condition names with " - " and trims the trailing separator. For
            // example, names A and B give "A - B". TrimEnd also removes spaces or hyphens at the
            // end of the last name.
            var x = HopeService.Instance.PotentialCrisisConditions.Aggregate(string.Empty, (s, c) => s + c.Name + " - ").TrimEnd(' ', '-');
            AddEntry("Potential Crisis", x, Category_HopeAndCrisis, false);

            // Uses the same list as above but keeps only the conditions whose HasEntered is true.
            var y = HopeService.Instance.PotentialCrisisConditions.Where(c => c.HasEntered).Aggregate(string.Empty, (s, c) => s + c.Name + " - ").TrimEnd(' ', '-');
            AddEntry("Active Crisis", y, Category_HopeAndCrisis, false);

            // Lists the hope thresholds that have been entered, in the same joined format.
            var z = HopeService.Instance.HopeTresholds.Where(c => c.HasEntered).Aggregate(string.Empty, (s, c) => s + c.Name + " - ").TrimEnd(' ', '-');
            AddEntry("Active Hope Tresholds", z, Category_HopeAndCrisis, false);

        }
        public void AddPlayerInventory(bool prettyPrint = false)
        {
            // Uses the category constant as the document name, so the player inventory is looked
            // up under "PlayerInventory".
            AddEntriesFromInventory(Category_PlayerInventory, Category_PlayerInventory);
        }
        public void AddDocumentsInventory(bool prettyPrint = false)
        {
            // The document name passed here is "DocumentsInventory", which is not the same text as
            // the category string.
            AddEntriesFromInventory("DocumentsInventory", Category_DocumentInventory);
        }
        /// <summary>
        /// Adds one entry per item in the named inventory document, showing the item count at the
        /// time the filler runs.
        /// </summary>
        public void AddEntriesFromInventory(string documentName, string category)
        {
            // Fetches the inventory document by name from the game rules. The false argument is
            // passed straight through to Get.
            var document = GameRules<MyChildRules>.Get<GameInventory>(documentName, false);

            foreach (KeyValuePair<string, int> key in document._itemCount)
            {
                AddEntry(key.Key, key.Value, category, false);
            }
        }

        public void AddNavigationInfo(bool prettyPrint = false)
        {
            // This list is used only to collect names. Each entry's lambda looks its navigation up
            // again by name every time it is read.
            var navigations = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(true);
            foreach (Navigation nav in navigations)
            {
                // Copied into a per-iteration local so that each lambda keeps its own name, not
                // the last one in the loop.
                var navName = nav.Name;
                AddEntry(navName, () => {
                                            Navigation navigation = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(navName, true);
                                            // When the lookup through Navigation succeeds, both
                                            // the unlocked and loaded states are shown.
                                            if (navigation != null)
                                                return String.Format(
                                                    "Unlocked: {0}, Loaded: {1}",
                                                    navigation.IsUnlocked(),
                                                    navigation.IsLoaded());

                                        // Otherwise the name is looked up again as a plain
                                        // INavigation, and only its unlocked state is reported.
                                        return
                                            String.Format(
                                                "Unlocked: {0}",
                                                GameRules<MyChildRules>.Get<INavigation>(navName, false).IsUnlocked());
                                        }, Category_Navigation, false);

            }
        }

        public void AddResourceHandlingInfo(bool prettyPrint = false)
        {
            // Adds one entry per tracked resource reference, labelled with the referenced object's
            // name.
            var refs = SimpleResourceHandler.GetAllResourceReferences();
            foreach (SimpleResourceHandler.ResourceReference res in refs)
            {
                // The reference count is passed as a plain value, so it is the count from when the
                // filler ran.
                AddEntry(res.ReferenceObject.name, res.ReferenceCount, Category_ResourceHandling, false);
            }
        }
}
