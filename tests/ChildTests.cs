using System;
using System.IO;
using System.Linq;
using Lantaro.MyChild;
using LantaroHost;
using PRIBEVAN;
using Xunit;
using static Play;

/// <summary>
/// The child: each test boots the game through the host, starts a new game and plays it as a
/// user does, with clicks on the child's portrait and the game's console commands.
/// </summary>
public class ChildTests
{
    static LAppModel Model()
    {
        return Live2DManager.Instance.Live2DController.GetModel();
    }

    /// <summary>
    /// A tap on the child's body goes as a BodyMessage to the current mood state, which tickles:
    /// comfort rises, the TICKLE motion plays and the tickle event fires; each of three taps in a row tickles,
    /// and a motion started after them plays too; a drag on the head strokes it. Where a tap lands and how
    /// the child is decide the rest.
    /// </summary>
    [Fact]
    public void TappingTheChildsBodyTicklesIt()
    {
        var host = NewGame("Klaus");
        float comfort = GlobalProperties.Get<float>("Comfort");

        for (int i = 1; i <= 3; i++)
        {
            host.Line("click ChildBody");
            Assert.Equal(comfort + i * CharacterState.MicroIncrementOfComfortForTouchEvents, GlobalProperties.Get<float>("Comfort"), 3);
        }
        Assert.Equal(3, host.Log.Count(line => line == "Live2D: motion TICKLE:0 (priority 3)"));
        Assert.Contains(host.Log, line => line.Contains("invoked event 'GlobalEvent/Live2D/Tickle'"));

        host.Line("motion Excited");
        Assert.Equal("EXCITED:0", Model().CurrentMotion);
        Assert.False(Live2DController.AreMotionsQueued);

        // A stroke of the head (a drag) ruffles the hair and comforts too.
        host.Line("drag ChildHead");
        Assert.Equal(comfort + 4 * CharacterState.MicroIncrementOfComfortForTouchEvents, GlobalProperties.Get<float>("Comfort"), 3);
        Assert.Contains(host.Log, line => line.StartsWith("Live2D: motion RUFFLE"));
        Assert.Contains(host.Log, line => line.Contains("invoked event 'GlobalEvent/Live2D/RuffleHair'"));

        // A tap on the head does not tickle; a child traumatised by tickling refuses (its "WhenTickleNo" prompt)
        // and gains no comfort; a child in bed is tapped as the "TapBoy" activity, which the day's mandatory
        // activities don't allow yet.
        comfort = GlobalProperties.Get<float>("Comfort");
        host.Line("click ChildHead");
        host.Line("set TraumatizedForTickle true");
        host.Line("click ChildBody");
        Assert.Equal(3, host.Log.Count(line => line.StartsWith("Live2D: motion TICKLE")));
        Assert.Contains(host.Log, line => line.Contains("'GlobalPrompts@WhenTickleNo'"));
        Assert.Equal(comfort, GlobalProperties.Get<float>("Comfort"));

        host.Line("set TraumatizedForTickle false");
        host.Line("set ChildAwayState InBed");
        host.Line("click ChildBody");
        Assert.Contains(host.Log, line => line.Contains("Trying to run activity \"TapBoy\" when not actually allowed"));
        Assert.Equal(comfort, GlobalProperties.Get<float>("Comfort"));
    }

    /// <summary>
    /// The chapter's starting trait keeps the child anxious; happy traits added on top outweigh it,
    /// the mood matrix switches the character to its happy state, and the mood shows as the happy
    /// Live2D expression.
    /// </summary>
    [Fact]
    public void HappyTraitsMakeTheChildHappy()
    {
        var host = NewGame("Karin");
        Assert.Equal(CharacterMode.Anxious, Game.Find<Character>().CurrentStateID);

        // A sleeping child keeps its state whatever the traits say; once awake, the happy traits take over.
        host.Line("forceset ChildInteractionState Sleeping");
        int logged = host.Log.Count;
        host.Line("add buff PlayWithBall");
        host.Line("add buff EatGoodFood");
        Assert.Equal(CharacterMode.Anxious, Game.Find<Character>().CurrentStateID);
        host.Line("forceset ChildInteractionState Normal");

        Assert.Equal(CharacterMode.Happy, Game.Find<Character>().CurrentStateID);
        Assert.Equal("True", host.Line("get IsHappy"));
        Assert.Equal("False", host.Line("get IsAnxious"));
        Assert.True(GlobalProperties.Get<float>("Happiness") > GlobalProperties.Get<float>("Anxiety"));
        var after = host.Log.GetRange(logged, host.Log.Count - logged);
        Assert.Contains(after, line => line.EndsWith("Setting property Mood to value \"Happy\""));
        Assert.Contains("Live2D: expression F02.exp.json", after);
    }

    /// <summary>
    /// Traits end by their own rule: a day's trait and a one-day trait at the next day, the chapter's
    /// starting trait when the chapter changes (day 4 begins the second chapter); a removed trait goes
    /// at once, and a trait the rules don't know is refused.
    /// </summary>
    [Fact]
    public void TraitsEndByTheirRule()
    {
        var host = NewGame("Klaus");
        host.Line("add buff Tickled");
        host.Line("add buff EatGoodFood");
        host.Line("add buff PlayWithBall");
        host.Line("add buff Sulking");
        Assert.Contains(host.Log, line => line.Contains("Could not find trait in trait rules: Sulking"));
        host.Line("remove buff PlayWithBall");
        Assert.Equal(new[] { "StartOfChapter1", "Tickled", "EatGoodFood" }, Traits());

        host.Line("nextday");
        Assert.Equal(new[] { "StartOfChapter1" }, Traits());
        host.Line("nextday");
        Assert.Equal("SecondChapter", host.Line("get Chapter"));
        Assert.Empty(Traits());
    }

    static string[] Traits()
    {
        return CharacterMoodMatrix.Instance.Traits.Select(trait => trait.Name).ToArray();
    }

    /// <summary>
    /// A child left hungry for a whole day is in the "Starving" crisis; at the next change of
    /// time the hope lost reaches the first warning threshold.
    /// </summary>
    [Fact]
    public void AStarvingDayCostsHope()
    {
        var host = NewGame("Klaus");
        host.Line("set StomachFull 0.05");
        host.Line("nextday");
        host.Line("nextday");
        Assert.Equal(0, HopeService.Instance.HopeLost);

        host.Line("major Afternoon");

        Assert.Equal(4, HopeService.Instance.HopeLost);
        Assert.Equal("True", host.Line("get IsHopeFirstWarning"));
        Assert.Equal("False", host.Line("get IsHopeLoseGame"));
    }

    /// <summary>
    /// A motion set by the console plays on the Live2D model, named as the motion group; a
    /// parameter is set by its short name and by its raw name; an unknown one is refused.
    /// </summary>
    [Fact]
    public void MotionsAndParametersReachTheModel()
    {
        var host = NewGame("Klaus");

        host.Line("motion Excited");
        Assert.Equal("EXCITED:0", Model().CurrentMotion);
        Assert.Equal("Excited", host.Line("get Motion"));

        host.Line("param Backpack 1");
        host.Line("paramDirectly PARAM_PLASTER_TOP 0.5");
        Assert.Equal(1f, Model().Params["PARAM_BACKPACK"]);
        Assert.Equal(0.5f, Model().Params["PARAM_PLASTER_TOP"]);
        Assert.Equal("Invalid param name", host.Line("param Wings 1"));
    }
}
