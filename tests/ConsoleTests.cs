/*
 * Runs one long test that boots the game in a fresh folder, starts a new game and then types each
 * group of the game's console commands in turn. Each command is checked in one of three ways: by
 * the string it returns, by the game properties or services it changes, or by log lines written
 * after a log count taken just before it. The _host field is set at the start of the test and is
 * then shared by the Line and Logged helpers. Order matters, because most commands only exist once
 * the new game has loaded.
 */
using System;
using System.IO;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using LantaroHost;
using PRIBEVAN;
using Xunit;

/// <summary>
/// The developer console: the game is booted through the host, a new game started, and every
/// command the game registers (GConsoleMacros, GConsoleCustomCommands, GConsoleQuit) is typed once.
/// </summary>
public class ConsoleTests
{
    /// <summary>
    /// Stays null until the test assigns it, so Line and Logged only work after Boot has run.
    /// </summary>
    Host _host;

    string Line(string line)
    {
        return _host.Line(line);
    }

    /// <summary>True if a log line containing the text was written since the given log count.</summary>
    bool Logged(int from, string text)
    {
        return _host.Log.Skip(from).Any(line => line.Contains(text));
    }

    static GameInventory Player()
    {
        // Looked up again on each call instead of being kept in a field, so each count reads the
        // inventory as it is at that moment.
        return GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);
    }

    [Fact]
    public void EveryConsoleCommandAnswersOrActs()
    {
        _host = Play.Boot(Play.NewFolder());
        // Before a game is loaded, only quit is registered; every other command below needs the
        // wait that follows.
        Assert.Equal(new[] { "quit" }, GConsole.CommandNames);
        Line("click KlausButton");
        Line("click NewGameButton");
        // Steps the host for up to 30 seconds; if the pulse never finishes, the assert fails with
        // the given message instead of the later commands failing for no clear reason.
        Assert.True(_host.RunUntil(() => ServiceManager.Instance.FinishedPulse, 30f), "the first day was not set up");
        // ForceLoad is only a stand-by: the macros registered on GameLoaded and took it away.
        Assert.StartsWith("Error: unknown command 'ForceLoad'", Line("ForceLoad"));
        // Reused as the log mark taken before each group, so a check can't match a line left by an
        // earlier command.
        int n;

        // Dialogue: the day's start dialogue runs; cancelled, the prompt's dialogue runs at once.
        Assert.Equal("[Story_Day_001@Start] ", Line("logDialogue"));
        Line("canceldialogue");
        Assert.False(Dialogue.Instance.IsRunning);
        var prompt = (PRIBEVAN.Events.GameEvent)GameRules<FrameworkRules>.Get<IGameEvent>("GlobalPrompts@AteFood", false);
        Line("prompt AteFood");
        // A count of exactly 1 shows that the prompt command invoked the event once.
        Assert.Equal(1, prompt.InvocationCount);
        Assert.Equal("[GlobalPrompts@AteFood] ", Line("logDialogue"));
        Line("canceldialogue");
        Assert.False(Dialogue.Instance.IsRunning);

        // GConsoleMacros: properties.
        Assert.Equal("1", Line("get day"));
        Assert.Equal("Need to provide a game property name", Line("get"));
        Line("set Comfort 0.25");
        Assert.Equal(0.25f, GlobalProperties.Get<float>("Comfort"));
        Assert.Equal("Registerted to Comfort", Line("subscribe Comfort"));
        // Marked before forceset so that the subscription line can only come from this change.
        n = _host.Log.Count;
        Line("forceset Comfort 0.75");
        Assert.Equal(0.75f, GlobalProperties.Get<float>("Comfort"));
        Assert.True(Logged(n, "#Subscription# Property \"Comfort\" has updated to 0.75"));
        // A value the property's type can't take is refused, and the property keeps its value.
        Line("set Comfort two");
        // Get returns the value as text; "0.75" shows that the refused set left the forceset value
        // in place.
        Assert.Equal("0.75", Line("get Comfort"));
        // So is a name that is none of an enum property's members, with no exception.
        n = _host.Log.Count;
        Line("set ChildAwayState Nowhere");
        Assert.False(Logged(n, "Exception"));
        Assert.Equal("Available", Line("get ChildAwayState"));

        // Items, buffs and clothes.
        int balls = Player().NumItem("Ball");
        Line("add item Ball");
        // Compared with the count taken before, so the check holds whatever number of balls a new
        // game starts with.
        Assert.Equal(balls + 1, Player().NumItem("Ball"));
        Line("remove item Ball");
        Assert.Equal(balls, Player().NumItem("Ball"));
        Line("add buff EatGoodFood");
        Assert.True(Game.Find<Character>().MoodMatrix.HasTraitOrTraitWithLabel("EatGoodFood"));
        // The mood's properties change (Happiness is new) after the console's first get.
        Line("add buff BrokenPromise");
        _host.RunFor(0.1f);
        Assert.Equal("0.5", Line("get Sadness"));
        Assert.Equal("0.2", Line("get Happiness"));
        Line("changeclothes RedSweater");
        Assert.Equal("RedSweater", GlobalProperties.Get<string>("LastClothingEquipped"));
        Line("equip Braids");
        Assert.Equal("Braids", GlobalProperties.Get<string>("LastHairStyleEquipped"));
        // An empty reply means unequip succeeded without a message.
        Assert.Equal(string.Empty, Line("unequip Braids"));
        Line("spawn Flowers BedUnderBook");
        Assert.Equal("Flowers", SpawnService.Instance.GetReservedItemForSpawnablePlacement("BedUnderBook"));
        Line("despawn BedUnderBook");
        // The reservation is removed by placement name, so the same lookup now returns null.
        Assert.Null(SpawnService.Instance.GetReservedItemForSpawnablePlacement("BedUnderBook"));

        // Audio.
        n = _host.Log.Count;
        Line("play sfx SFX/WindowOpen");
        Assert.True(Logged(n, "Fabric: PlaySound WindowOpen"));
        n = _host.Log.Count;
        Line("fade down music");
        Line("stop audio SFX/WindowOpen");
        // One mark covers both commands, so each expected text may come from any line written
        // after it.
        Assert.True(Logged(n, "MainMusic"));
        Assert.True(Logged(n, "PauseEvent WindowOpen"));

        // Events and queued macros.
        n = _host.Log.Count;
        Line("fire GlobalEvent/Time/Sunday");
        Line("fireASAP GlobalEvent/Time/Noon");
        Line("queue log warning QueuedFromConsole");
        Assert.True(Logged(n, "Successfully invoked event 'GlobalEvent/Time/Sunday'"));
        Assert.True(Logged(n, "Successfully invoked event 'GlobalEvent/Time/Noon'"));
        Assert.True(Logged(n, "QueuedFromConsole"));
        Assert.Equal("Invalid macro", Line("queue nomacro"));

        // Navigation.
        Line("lock Kitchen");
        Assert.False(GlobalProperties.Get<bool>("Navigation/Kitchen/IsAccessible"));
        Line("unlock Kitchen");
        Assert.True(GlobalProperties.Get<bool>("Navigation/Kitchen/IsAccessible"));
        Line("goto Bathroom");
        Assert.Equal("Bathroom", GlobalProperties.Get<string>("Place"));

        // Live2D.
        n = _host.Log.Count;
        Line("paramDirectly PARAM_CHEEK 0.5");
        Assert.Equal(string.Empty, Line("param Cheek 0.25"));
        Line("motion Happy");
        Assert.True(Logged(n, "PARAM_CHEEK = 0.5"));
        Assert.True(Logged(n, "PARAM_CHEEK = 0.25"));
        Assert.Equal(Motion.Happy, GlobalProperties.Get<Motion>("Motion"));
        Assert.Equal("Invalid length of parameters, wanted 2", Line("param Cheek"));
        Assert.Equal("Invalid param name", Line("param Mouth 1"));

        // GConsoleCustomCommands: days and periods.
        Assert.Equal("Changing to day 2", Line("changeday 2"));
        Assert.Equal(2, GlobalProperties.Get<int>("Day"));
        Assert.StartsWith("Can't find dayconfig with day value 99, closest day is ", Line("changeday 99"));
        Assert.Equal("Unable to parse x to integer", Line("changeday x"));

        // Mandatory activities.
        var mandatories = ActivityService.Instance.CurrentMandatoryActivities.Select(m => m.fullName).ToList();
        Assert.NotEmpty(mandatories);
        // The expected reply is the prefix followed by a tab, a name and a newline for each
        // activity; with activities A and B it is "Current mandatory tasks : \tA\n\tB\n".
        Assert.Equal("Current mandatory tasks : " + string.Concat(mandatories.Select(m => "\t" + m + "\n")), Line("listmandatory"));
        Line("clearcurrentmandatory");
        // Only the first entry is dropped: a list of A, B, C becomes B, C in the same order.
        Assert.Equal(mandatories.Skip(1), ActivityService.Instance.CurrentMandatoryActivities.Select(m => m.fullName));
        Line("clearAllMandatory");
        Assert.Empty(ActivityService.Instance.CurrentMandatoryActivities);
        // With no activities left, only the prefix remains.
        Assert.Equal("Current mandatory tasks : ", Line("listmandatory"));

        Assert.StartsWith("Changing to day ", Line("nextday"));
        // Checked as greater than 2, not as an exact day, because the reply names the day and the
        // test only asserts its prefix.
        Assert.True(GlobalProperties.Get<int>("Day") > 2);
        Assert.StartsWith("Changing to day ", Line("previousday"));
        Assert.Equal(2, GlobalProperties.Get<int>("Day"));
        Assert.Equal("Changed to period Noon", Line("major noon"));
        Assert.Equal("Noon", Line("get PeriodOfDay"));
        // Dusk is not a name of a TimeOfDayPeriod, so the reply quotes the text it could not
        // parse.
        Assert.Equal("Unable to parse \"Dusk\" to TimeOfDayPeriod", Line("major Dusk"));

        // Inventory listing, dialogue, evaluators, pages, child.
        Assert.Contains("Ball.", Line("inventory PlayerInventory"));
        Assert.Equal("Found no inventory : Attic", Line("inventory Attic"));
        Assert.Equal("True", Line("eval HasItem Ball"));
        Assert.Equal("False", Line("eval HasItem BerryCake"));
        Assert.Equal("Couldn't find evaluator by name Nope", Line("eval Nope"));
        n = _host.Log.Count;
        Line("page Journal_Intro");
        // The check is that the missing-pagerule error did not appear.
        Assert.False(Logged(n, "Couldn't find pagerule"));
        Assert.Equal("Changing child to Karin", Line("child Karin"));
        Assert.Equal("Karin", GlobalProperties.Get<string>("ChosenCharacter"));
        Assert.Equal("\"Bob\" is invalid child name", Line("child Bob"));

        // GConsoleQuit.
        Line("quit");
        // The quit command is seen through the host's Quit flag.
        Assert.True(_host.Quit);
    }
}
