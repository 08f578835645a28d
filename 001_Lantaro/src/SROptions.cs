/*
 * Exposes debug-panel options as properties and methods grouped by Category. Nested attributes
 * mark display names, ignored entries, step sizes, ranges, sort order and a companion method. Each
 * enum-valued option only stores a choice; the [Ignore] method named by its Utility attribute
 * applies it. Other members act directly on game services and GlobalProperties: day, period,
 * language, inventory, cash, activities and panels. One shared instance is reached through
 * Current, and OnPropertyChanged raises PropertyChanged for any listeners.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using SRF;
using Debug = UnityEngine.Debug;
using GameTime = PRIBEVAN.GameTime;

public class SROptions
{
    /// <summary>
    /// ChangeLanguage passes the chosen member's name, as a string, to ChangeLanguageFull.
    /// </summary>
    public enum LocalisationOptions_Language
    {
        English,
        Norwegian,
        German,
        Japanese,
        Chinese
    }

    /// <summary>
    /// ChangeChild writes a member name to ChosenCharacter and parses it back when read.
    /// </summary>
    public enum Live2DOptions_Child
    {
        Klaus,
        Karin
    }

    /// <summary>
    /// SwitchNavigation sends the member name as the target location of a goto, so each name acts
    /// as a location identifier.
    /// </summary>
    public enum SRDOptionNavigations
    {
        Bathroom,
        Bed,
        Bedroom,
        Closet,
        Counter,
        Forest,
        Kitchen,
        Lake,
        Livingroom,
        Outside,
        Outside2,
        School,
        SchoolRoad,
        SchoolYard,
        Shop,
        Sink,
        Table,
        Tub,
        Work,
        Workroom,
        GrandparentsInside,
        GrandparentsOutside,
        Train
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public readonly string Name;

        public DisplayNameAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class IgnoreAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute
    {
        public readonly double Increment;

        public IncrementAttribute(double increment)
        {
            Increment = increment;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute
    {
        public readonly double Max;
        public readonly double Min;

        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class SortAttribute : Attribute
    {
        public readonly int SortPriority;

        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class UtilityAttribute : Attribute
    {
        public readonly string Name;

        public UtilityAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// The single instance that Current returns.
    /// </summary>
    private static readonly SROptions _current = new SROptions();

    /// <summary>
    /// Backing value for the read-only ExportedPath; it starts empty.
    /// </summary>
    private string _exportedSavePath = string.Empty;

    private bool _freeActivities;
    private SRDOptionNavigations _navigation;

    private LocalisationOptions_Language _language;

    private GameTime.TimeOfDayPeriod _majorPeriod;
    /// <summary>
    /// Starts as true, but only the WaitDialogueMotions setter passes the value on to GameManager.
    /// </summary>
    private bool _waitDialogueMotions = true;

    private Motion _motion;

    [Category("Gameplay")]
    public void UnlockAllNavigation()
    {
        var rule = GameRules<MyChildRules>.Get<INavigation>("All");
        // Does nothing when the lookup for the rule named All returns null.
        if (rule != null)
        {
            rule.Unlock();
        }
    }

    [Category("Gameplay")]
    [Utility("SwitchNavigation")]
    public SRDOptionNavigations Navigation
    {
        get { return _navigation; }
        set { _navigation = value; }
    }

    [Ignore]
    public void SwitchNavigation()
    {
        // GoTo receives the verb at index 0 and the chosen location name at index 1.
        Lantaro.MyChild.Macro.Navigation.GoTo(new[] {"goto", _navigation.ToString()});
    }

    [Category("Gameplay")]
    public void ProgressTime()
    {
        // Advances the minor period first, then moves to the next major period once MinorPeriod
        // exceeds NumMinorPeriods. For example, with 3 minor periods, stepping from 3 to 4
        // triggers the switch.
        Singleton<GameTimeService>.Instance.UpdateMinorPeriod(Singleton<GameTimeService>.Instance.MinorPeriod + 1);
        if (Singleton<GameTimeService>.Instance.MinorPeriod >
            Singleton<GameTimeService>.Instance.GetMajorTimePeriod().NumMinorPeriods)
        {
            Singleton<GameTimeService>.Instance.UpdatePeriod(
                Singleton<GameTimeService>.Instance.GetMajorTimePeriod().NextTimePeriod);
        }
    }

    [Category("Gameplay")]
    [Sort(3)]
    public void ClearCurrentMandatory()
    {
        Singleton<ActivityService>.Instance.ClearCurrentMandatoryActivity();
    }

    [Category("Gameplay")]
    [Sort(4)]
    public void ClearAllMandatoryActivities()
    {
        Singleton<ActivityService>.Instance.ClearMandatoryActivities();
    }

    [Category("Gameplay")]
    [Sort(4)]
    public void OpenGConsole()
    {
        var consoleToggle = UnityEngine.Object.FindObjectOfType<GConsoleSimpleToggle>();

        // Does nothing when no GConsoleSimpleToggle exists. Otherwise the console opens and the
        // debug panel is hidden.
        if (consoleToggle != null)
        {
            consoleToggle.ActivateGConsole();
            SRDebug.Instance.HideDebugPanel();
        }
    }

    /// <summary>
    /// Signature for PropertyChanged: the options instance and the name of the changed property.
    /// </summary>
    public delegate void SROptionsPropertyChanged (SROptions sender, string propertyName);

    public static SROptions Current
    {
        get { return _current; }
    }

    [Category("Gameplay")]
    [Utility("ChangeLanguage")]
    public LocalisationOptions_Language LanguageToUse
    {
        get { return _language; }
        set { _language = value; }
    }

    [Ignore]
    public void ChangeLanguage()
    {
        Singleton<LocalisationService>.Instance.ChangeLanguageFull(_language.ToString());
    }

    [Category("Gameplay")]
    [Utility("SwitchMajorPeriod")]
    public GameTime.TimeOfDayPeriod MajorPeriod
    {
        get { return _majorPeriod; }
        set { _majorPeriod = value; }
    }

    [Ignore]
    public void SwitchMajorPeriod()
    {
        Singleton<GameTimeService>.Instance.UpdatePeriod(_majorPeriod);
    }

    [Category("Gameplay")]
    public bool WaitDialogueMotions
    {
        get { return _waitDialogueMotions; }
        set
        {
            _waitDialogueMotions = value;
            // Every assignment is pushed to GameManager; the field only mirrors it for the getter.
            Singleton<GameManager>.Instance.SetWaitForDialogue(value);
        }
    }

    /// <summary>
    /// Stored in GlobalProperties rather than a field, and carries no Category.
    /// </summary>
    public bool DisableLoseGame
    {
        get { return GlobalProperties.Get<bool>("LoseGameDisabled"); }
        set { GlobalProperties.Set("LoseGameDisabled", value); }
    }

    [Category("Gameplay")]
    public void PreviousDay()
    {
        var previousDayTimeStamp = Singleton<GameTimeService>.Instance.GetPreviousDay();
        // Steps back only when some IDayConfig has exactly that Day; otherwise it returns without
        // changing anything.
        if (GameRules<MyChildRules>.Get<IDayConfig>().All(t => t.Day != previousDayTimeStamp))
        {
            return;
        }

        Singleton<GameTimeService>.Instance.UpdateDate(previousDayTimeStamp, true, true);
    }

    [Category("Gameplay")]
    public void NextDay()
    {
        // No config check is made here, unlike PreviousDay. The date moves straight through
        // UpdateDate, skipping the end-of-day sequence that PreDayLogic.Run performs.
        var nextDay = Singleton<GameTimeService>.Instance.GetNextDay();
        Singleton<GameTimeService>.Instance.UpdateDate(nextDay, true, true);
    }

    [Category("Localisation")]
    public void CleanCacheOnNextBoot()
    {
        // Stores the flag as the string "1" under that key.
        DataSave_GARLEDEX.SaveData("MCL_CLEAN_CACHE_BOOT", 1.ToString());
    }

    [Category("Localisation")]
    public void SimulateBrokenPrimaryUrl()
    {
        AssetBundleUtilities.SimulateBrokenPrimaryUrl();
    }
    [Category("QuickStart")]
    [Sort(1)]
    public void StartChapter1()
    {
        // Each StartChapter method looks up a chapter rule by name and jumps straight to its
        // StartDay through StartSpecificDay.
        Chapter chapter = GameRules<MyChildRules>.Get<Chapter>("FirstChapter");
        StartSpecificDay(chapter.StartDay);
    }
    [Category("QuickStart")]
    [Sort(2)]
    public void StartChapter2()
    {
        Chapter chapter = GameRules<MyChildRules>.Get<Chapter>("SecondChapter");
        StartSpecificDay(chapter.StartDay);
    }
    [Category("QuickStart")]
    [Sort(3)]
    public void StartChapter3()
    {
        Chapter chapter = GameRules<MyChildRules>.Get<Chapter>("ThirdChapter");
        StartSpecificDay(chapter.StartDay);
    }
    [Category("QuickStart")]
    [Sort(4)]
    public void StartChapter4()
    {
        Chapter chapter = GameRules<MyChildRules>.Get<Chapter>("FourthChapter");
        StartSpecificDay(chapter.StartDay);
    }
    [Category("QuickStart")]
    [Sort(5)]
    public void StartChapter5()
    {
        Chapter chapter = GameRules<MyChildRules>.Get<Chapter>("FifthChapter");
        StartSpecificDay(chapter.StartDay);
    }
    [Category("QuickStart")]
    [Sort(6)]
    public void StartChapter6()
    {
        Chapter chapter = GameRules<MyChildRules>.Get<Chapter>("SixthChapter");
        StartSpecificDay(chapter.StartDay);
    }

    private void StartSpecificDay(int day)
    {
        // Uses the same UpdateDate arguments as NextDay and PreviousDay.
        Singleton<GameTimeService>.Instance.UpdateDate(day, true, true);
    }

    [Category("Live2D")]
    [Utility("PlayMotion")]
    public Motion MotionToPlay
    {
        get { return _motion; }
        set { _motion = value; }
    }

    [Ignore]
    public void PlayMotion()
    {
        // Writes the chosen motion to the Motion global property; nothing else is called here.
        GlobalProperties.Set("Motion", _motion);
    }

    [Category("Live2D")]
    public AwayState AwayState
    {
        // An unset ChildAwayState reads as Available.
        get { return GlobalProperties.Get("ChildAwayState", AwayState.Available); }
        set { GlobalProperties.Set("ChildAwayState", value); }
    }

    /// <summary>
    /// An unset ChosenCharacter reads as Klaus, the enum's default member.
    /// </summary>
    [Category("Live2D")]
    public Live2DOptions_Child ChangeChild
    {
        get
        {
            // Enum.Parse throws when "ChosenCharacter" is not a member name.
            return (Live2DOptions_Child) Enum.Parse(typeof (Live2DOptions_Child),
                GlobalProperties.Get<string>("ChosenCharacter", null) ?? default(Live2DOptions_Child).ToString());
        }
        // Passes true as a third argument to GlobalProperties.Set, unlike the other setters in
        // this class.
        set { GlobalProperties.Set("ChosenCharacter", value.ToString(), true); }
    }

    [Category("Debugging")]
    public int Day
    {
        // Read-only; the day is changed through NextDay, PreviousDay or the StartChapter methods.
        get { return Singleton<GameTimeService>.Instance.Day; }
    }

    [Category("Debugging")]
    public void AddCash()
    {
        // Adds 1000 Cash on each call.
        GlobalProperties.Add("Cash", 1000);
    }

    [Category("Debugging")]
    [Sort(2)]
    public string ExportedPath
    {
        // Read-only; returns the backing value as is.
        get { return _exportedSavePath; }
    }
    [Category("Debugging")]
    public void ShowCredits()
    {
        var endCredits = Game.Find<AbstractNamedPanel>("EndCredits");

        // A missing EndCredits panel is logged and the debug panel stays open. The debug panel is
        // hidden only on success.
        if (endCredits == null)
        {
            Log.Error("Unable to find EndCredits menu");
            return;
        }

        endCredits.SetEnabled(true);
        SRDebug.Instance.HideDebugPanel();
    }

    [Category("Debugging")]
    public bool ToggleFreeActivities
    {
        get { return _freeActivities; }
        set
        {
            _freeActivities = value;
            // Each assignment goes to ActivityService; the field only mirrors it for the getter.
            Singleton<ActivityService>.Instance.ActivitiesAreFree = value;
        }
    }

    [Category("Debugging")]
    public void AddCraftingAndBakingItems()
    {
        // Adds 100 of each of the 21 named items to the PlayerInventory rule.
        var inventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
        inventory.AddItem("RuinedBackpack", 100);
        inventory.AddItem("RuinedStandardClothes", 100);
        inventory.AddItem("RuinedRedClothes", 100);
        inventory.AddItem("RuinedBlueClothes", 100);
        inventory.AddItem("RuinedGreenClothes", 100);
        inventory.AddItem("RuinedBooks", 100);
        inventory.AddItem("ChristmasDecorationCraftingItem", 100);
        inventory.AddItem("FoxCraftingItem", 100);
        inventory.AddItem("ScarfCraftingItem", 100);
        inventory.AddItem("CakeIngredient", 100);
        inventory.AddItem("FishingRodCraftingItem", 100);
        inventory.AddItem("WoodBoatCraftingItem", 100);
        inventory.AddItem("FishpuddingIngredient", 100);
        inventory.AddItem("BerriesIngredient", 100);
        inventory.AddItem("MushroomIngredient", 100);
        inventory.AddItem("OrretIngridient", 100);
        inventory.AddItem("ChristmasHamIngredient", 100);
        inventory.AddItem("ChristmasHamIngredientDiscount", 100);
        inventory.AddItem("CodIngredient", 100);
        inventory.AddItem("LambIngredient", 100);
        inventory.AddItem("SausageIngredient", 100);
    }

    public event SROptionsPropertyChanged PropertyChanged;

    public void OnPropertyChanged(string propertyName)
    {
        // Skips raising the event when there are no subscribers.
        if (PropertyChanged != null)
        {
            PropertyChanged(this, propertyName);
        }
    }
}
