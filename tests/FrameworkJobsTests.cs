using System;
using System.IO;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using LantaroHost;
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine;
using Xunit;

/// <summary>
/// The debug options and the framework's jobs, each from the start: the game is
/// booted through the host and a new game started, then driven with clicks and console lines.
/// </summary>
public class FrameworkJobsTests
{
    Host _host;

    string _folder;

    void NewGame()
    {
        _folder = Play.NewFolder();
        _host = Play.NewGame(folder: _folder);
    }

    bool Logged(int from, string text)
    {
        return _host.Log.Skip(from).Any(line => line.Contains(text));
    }

    static GameEvent Event(string name)
    {
        return (GameEvent)GameRules<FrameworkRules>.Get<IGameEvent>(name, false);
    }

    /// <summary>
    /// The bug report button opens SRDebugger's bug sheet; the system information the game
    /// fills once loaded shows the game's state; the SROptions the debug panel offers act on the game.
    /// </summary>
    [Fact]
    public void DebugOptionsSystemInfoAndBugSheet()
    {
        NewGame();
        int n = _host.Log.Count;
        _host.Line("click BugReportButton");
        Assert.True(Logged(n, "bug report sheet requested"));

        string state = _host.Line("srinfo Game State");
        Assert.Contains("Day: 1", state);
        Assert.Contains("Scene: LivingRoom", state);
        Assert.Contains("Language: English", _host.Line("srinfo Game Settings"));
        Assert.Contains("Ball: 1", _host.Line("srinfo PlayerInventory"));
        Assert.Contains("Chosen child: Klaus", _host.Line("srinfo Live2D"));
        Assert.Contains("Kitchen: Unlocked: True", _host.Line("srinfo Navigation"));

        int cash = GlobalProperties.Get<int>("Cash");
        _host.Line("sroption AddCash");
        Assert.Equal(cash + 1000, GlobalProperties.Get<int>("Cash"));
        _host.Line("sroption NextDay");
        Assert.Equal("Day = 2", _host.Line("sroption Day"));
        _host.Line("sroption PreviousDay");
        _host.Line("sroption PreviousDay");
        Assert.Equal("1", _host.Line("get Day"));
        _host.Line("sroption MajorPeriod Noon");
        _host.Line("sroption SwitchMajorPeriod");
        Assert.Equal("Noon", _host.Line("get PeriodOfDay"));
        _host.Line("sroption ChangeChild Karin");
        Assert.Equal("Karin", GlobalProperties.Get<string>("ChosenCharacter"));
        _host.Line("sroption Navigation Bathroom");
        _host.Line("sroption SwitchNavigation");
        Assert.Equal("Bathroom", GlobalProperties.Get<string>("Place"));
        _host.Line("sroption ToggleFreeActivities true");
        Assert.True(ActivityService.Instance.ActivitiesAreFree);
        _host.Line("sroption DisableLoseGame true");
        Assert.True(GlobalProperties.Get<bool>("LoseGameDisabled"));
        _host.Line("sroption CleanCacheOnNextBoot");
        Assert.Equal("1", DataSave_GARLEDEX.GetData_String("MCL_CLEAN_CACHE_BOOT"));

        n = _host.Log.Count;
        _host.Line("sroption OpenGConsole");
        _host.Line("sroption ShowCredits");
        Assert.True(Logged(n, "GConsole: console opened"));
        Assert.True(Logged(n, "Unable to find EndCredits menu"));
    }

    /// <summary>
    /// A data-driven event fired from the console sets its property, fires its child at once and
    /// its delayed child a second later, and so meets another event's trigger; its restriction stops it while unmet; a listener of an
    /// observable event hears it fire.
    /// </summary>
    [Fact]
    public void DataDrivenGameEvents()
    {
        NewGame();
        Assert.False(GlobalProperties.Get<bool>("Sample/ChainFired"));
        _host.RunFor(0.6f);
        Assert.Equal(0, Event("Sample/Triggered").InvocationCount);

        Assert.Equal(string.Empty, GConsole.Eval("fire Sample/Chain"));
        Assert.True(GlobalProperties.Get<bool>("Sample/ChainFired"));
        Assert.Equal(1, GlobalProperties.Get<int>("Sample/ChildCount"));
        Assert.Equal(0, Event("Sample/Delayed").InvocationCount);
        _host.RunFor(0.8f);
        Assert.Equal(0, Event("Sample/Delayed").InvocationCount);
        _host.RunFor(0.4f);
        Assert.Equal(1, Event("Sample/Delayed").InvocationCount);
        // The trigger of a one-shot event (on Sample/ChainFired) has fired it, once.
        Assert.Equal(1, Event("Sample/Triggered").InvocationCount);

        // The restriction (Day >= 1) refuses the event, and so its children, while unmet.
        _host.Line("forceset Day 0");
        _host.Line("fire Sample/Chain");
        Assert.Equal(1, Event("Sample/Chain").InvocationCount);
        Assert.Equal(1, GlobalProperties.Get<int>("Sample/ChildCount"));
        _host.Line("forceset Day 1");

        // A listener of an observable event hears it fire.
        int heard = 0;
        GameEventService.AddListener("Utility/OutOfTimeWarning", () => heard++);
        _host.Line("fire Utility/OutOfTimeWarning");
        Assert.Equal(1, heard);

        // A one-shot event fires once only; a parent that fires one child at random passes over a child that
        // can't fire; an event with its own delay waits it out, also when fired at once.
        int count = GlobalProperties.Get<int>("Sample/ChildCount");
        _host.Line("fire Sample/Once");
        _host.Line("fire Sample/Once");
        Assert.Equal(count + 10, GlobalProperties.Get<int>("Sample/ChildCount"));

        for (int i = 0; i < 4; i++) _host.Line("fire Sample/Pick");
        Assert.Equal(count + 14, GlobalProperties.Get<int>("Sample/ChildCount"));
        Assert.Equal(1, Event("Sample/Once").InvocationCount);

        Assert.Equal(string.Empty, GConsole.Eval("fire Sample/Later"));
        _host.RunFor(0.4f);
        Assert.Equal(0, Event("Sample/Later").InvocationCount);
        _host.RunFor(0.2f);
        Assert.Equal(1, Event("Sample/Later").InvocationCount);
    }

    /// <summary>
    /// The scene's handlers run their commands: EventFiredHandlers switch the window blocker
    /// (GameObject command) and the bottom panel (UI command) on their game events, and a
    /// PropertyChangedHandler logs (Debug command) only when its condition holds, and a LogicHandler runs its true
    /// or its false commands.
    /// </summary>
    [Fact]
    public void HandlersRunTheirCommands()
    {
        NewGame();
        Assert.Null(GameObject.Find("WindowBlocker"));
        _host.Line("fire UIPanel/EnableWindowBlocker");
        var blocker = GameObject.Find("WindowBlocker");
        Assert.NotNull(blocker);
        _host.Line("fire UIPanel/DisableWindowBlocker");
        Assert.False(blocker.activeSelf);

        Assert.Null(GameObject.Find("BottomPanel"));
        _host.Line("fire UIPanel/ShowBottomPanel");
        var bottom = Game.Find<AbstractNamedPanel>("BottomPanel");
        Assert.True(bottom.gameObject.activeSelf);
        Assert.True(bottom.TargetState);
        _host.Line("fire UIPanel/HideBottomPanel");
        Assert.False(bottom.TargetState);

        // The bandaid panel's LogicHandler runs its false commands while the clothes are whole, its true ones once ripped.
        int n = _host.Log.Count;
        _host.Line("forceset ShowRippedClothing false");
        _host.Line("fire UIPanel/ShowBandaidPanel");
        Assert.True(Logged(n, "No ripped clothes to mend"));
        Assert.Null(GameObject.Find("BandaidPanel"));
        Assert.False(Logged(n, "The child's clothes are ripped"));
        n = _host.Log.Count;
        _host.Line("break StandardClothes");
        Assert.True(Logged(n, "The child's clothes are ripped"));
        _host.Line("fire UIPanel/ShowBandaidPanel");
        Assert.False(Logged(n, "No ripped clothes to mend"));
        Assert.NotNull(GameObject.Find("BandaidPanel"));

        // "Sample/Commands" plays a sound (Audio), sets an animator bool (Animator), moves an object over a
        // second (Movement) and adds a scene (Scene); "Sample/Timers" runs a delayed handler once and a timed
        // handler again and again.
        var mover = GameObject.Find("SampleMover").transform;
        Assert.False(SceneService.IsSceneLoaded("Locations/Workroom"));
        Assert.Equal(string.Empty, GConsole.Eval("fire Sample/Commands"));
        Assert.Contains("Fabric: PlaySound ButtonClick", _host.Log);
        Assert.True(GameObject.Find("SampleAnimated").GetComponent<Animator>().GetBool("Waving"));
        _host.RunFor(0.5f);
        Assert.InRange(mover.position.x, 1f, 99f);
        _host.RunFor(2.5f);
        Assert.True(SceneService.IsSceneLoaded("Locations/Workroom"));
        Assert.Equal(new Vector3(100f, 0f, 0f), mover.position);

        n = _host.Log.Count;
        Assert.Equal(string.Empty, GConsole.Eval("fire Sample/Timers"));
        _host.RunFor(0.3f);
        Assert.False(Logged(n, "handler ran"));
        _host.RunFor(1.6f);
        Assert.Equal(1, _host.Log.Skip(n).Count(line => line.Contains("Delayed handler ran")));
        Assert.True(_host.Log.Skip(n).Count(line => line.Contains("Timed handler ran")) >= 2);
    }

    /// <summary>
    /// Scenes: "Main"'s scene root has loaded "Art" beside it; moving to a room loads its
    /// location scene additively through SceneService; an AddSceneEvent fired from the console loads
    /// its scene and fires its OnReady events once it is ready.
    /// </summary>
    [Fact]
    public void ScenesLoadThroughSceneServiceAndAddSceneEvents()
    {
        NewGame();
        Assert.True(SceneService.IsSceneLoaded(Scenes.MainScene));
        Assert.True(SceneService.IsSceneLoaded(Scenes.ArtScene));

        _host.Line("goto Bathroom");
        Assert.True(SceneService.IsSceneLoaded("Locations/Bathroom"));
        Assert.Equal("Bathroom", GlobalProperties.Get<string>("Place"));

        Assert.False(SceneService.IsSceneLoaded("Locations/Workroom"));
        int count = GlobalProperties.Get<int>("Sample/ChildCount");
        _host.Line("fire Sample/AddScene");
        Assert.True(SceneService.IsSceneLoaded("Locations/Workroom"));
        Assert.Equal(count + 1, GlobalProperties.Get<int>("Sample/ChildCount"));
        // Fired again, the scene is already there: only the OnReady events run.
        _host.Line("fire Sample/AddScene");
        Assert.Equal(count + 2, GlobalProperties.Get<int>("Sample/ChildCount"));
    }

    /// <summary>
    /// The tap-the-boy mini-game goal: its button starts the goal activity and a second press stops it; a tap
    /// beside the target (on the button) or while stopped does nothing, a tap on it fires the goal's event and
    /// completes the goal, whose GoalCompleted message reaches the goal's handler.
    /// </summary>
    [Fact]
    public void MiniGameGoalCompletes()
    {
        NewGame();
        var tap = Event("GlobalEvent/Activity/TapBoy");
        int n = _host.Log.Count;
        _host.Line("click TapBoyGoalButton");
        _host.Line("click TapBoyGoalButton");
        _host.Line("click TapBoyTarget");
        Assert.Equal(0, tap.InvocationCount);
        Assert.False(Logged(n, "TapBoy goal completed"));

        _host.Line("click TapBoyGoalButton");
        _host.Line("click TapBoyTarget");
        Assert.Equal(1, tap.InvocationCount);
        Assert.True(Logged(n, "TapBoy goal completed"));

        // The goal is over: a further tap fires nothing.
        _host.Line("click TapBoyTarget");
        Assert.Equal(1, tap.InvocationCount);
    }

    /// <summary>
    /// A game event fired from the console broadcasts the game's ChangedScreen message (a
    /// dispatcher sent through the message manager's root group) from its invoker; the game manager,
    /// one of its receivers, hears it and moves the player's place.
    /// </summary>
    [Fact]
    public void ChangedScreenBroadcastReachesTheGameManager()
    {
        NewGame();
        Assert.Equal("LivingRoom", GlobalProperties.Get<string>("Place"));
        _host.Line("fire Sample/ChangeScreen");
        Assert.Equal("Bathroom", GlobalProperties.Get<string>("Place"));
    }

    /// <summary>
    /// A styled text takes its style asset's font size, style and colour and gets the style's
    /// shadow when it starts.
    /// </summary>
    [Fact]
    public void StyledTextTakesItsStyle()
    {
        NewGame();
        _host.Line("fire UIPanel/ShowBottomPanel");
        var title = GameObject.Find("BottomPanelTitle");
        var text = title.GetComponent<UnityEngine.UI.Text>();
        Assert.Equal(32, text.fontSize);
        Assert.Equal(FontStyle.Bold, text.fontStyle);
        Assert.Equal(new Color(1f, 0.9f, 0.6f, 1f), text.color);
        var shadow = title.GetComponent<UnityEngine.UI.Shadow>();
        Assert.NotNull(shadow);
        Assert.Equal(new Vector2(2f, -2f), shadow.effectDistance);
        Assert.Null(title.GetComponent<UnityEngine.UI.Outline>());
    }
}
