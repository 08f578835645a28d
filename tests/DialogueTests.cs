using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lantaro.MyChild;
using LantaroHost;
using PRIBEVAN;
using UnityEngine;
using Xunit;

// The Unity stand-in (objects, frames, input, log) is one per process, so tests must not run at
// the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Dialogue: each test boots the game through the host and starts a new game; the day's
/// story dialogue starts by itself, its lines are printed by the host as the screen shows them, a
/// click moves it on and a click on an answer chooses it.
/// </summary>
public class DialogueTests
{
    static bool Shown(Host host, string text)
    {
        return host.Log.Contains("[Host] Dialogue: " + text);
    }

    /// <summary>
    /// The runner on a dialogue file of the test's own (Data/DialogueTest.json), run through DialogueService
    /// and DialogueImplementation: two lines, each waiting for a click; a "set" command sets a variable; a
    /// custom macro runs; a macro line one word short is reported and skipped; the chosen option leads to its
    /// node, whose "if" reads the variable back; the service then hears the dialogue complete.
    /// </summary>
    [Fact]
    public void OwnFilePlaysLinesOptionCommandAndMacro()
    {
        var host = Play.NewGame("Klaus");
        host.Line("canceldialogue");
        GlobalProperties.Set("DialogueTest/Mood", 0, true);
        var given = new List<string>();
        DialogueService.Instance.Settings.MacroSettings.AddMacroExecutor(new MacroExecutor("give", args => given.Add(args[1]), 2));
        string file = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "DialogueTest.json"));
        Resources.Register("Dialogue/DialogueTest", new TextAsset(file) { name = "DialogueTest" });
        var dialogueEvent = new DialogueGameEvent { Name = "DialogueTest", File = "Dialogue/DialogueTest", Sequence = "Start" };
        dialogueEvent.PreProcess();
        dialogueEvent.Process();
        string completed = null;
        DialogueService.Instance.RegisterForComplete(name => completed = name);

        DialogueService.Instance.Run(dialogueEvent);

        Assert.True(host.RunUntil(() => Shown(host, "Good morning, little one."), 10f));
        host.Line("click DialogueSpeech");
        Assert.True(Shown(host, "The kettle is already warm."));
        host.Line("click DialogueSpeech");
        Assert.Contains("[Host] Answers: Answer0 = Go for a walk, Answer1 = Stay inside", host.Log);
        Assert.Equal(3, GlobalProperties.Get<int>("DialogueTest/Mood"));
        Assert.Equal(new[] { "Apple" }, given);
        Assert.Contains(host.Log, line => line.Contains("Macro could not run") && line.Contains("give"));

        host.Line("click Answer0");
        Assert.True(Shown(host, "The path by the lake is frozen."));
        host.Line("click DialogueSpeech");
        Assert.True(Shown(host, "You hum a song on the way."));
        host.Line("click DialogueSpeech");
        Assert.Equal("DialogueTest", completed);
    }

    /// <summary>
    /// Day 1's story dialogue, queued as a mandatory activity, plays once the child is on screen:
    /// each line waits for a click, the options show as answers, the chosen answer leads to its node
    /// (which sets the choice's property and adds a trait), and when the dialogue completes the panel
    /// hides and the mandatory activity is done.
    /// </summary>
    [Fact]
    public void StoryDialoguePlaysFromTheStart()
    {
        var host = Play.NewGame("Klaus");
        Assert.True(host.RunUntil(() => Shown(host, "Good morning. Did you sleep at all?"), 10f));
        Assert.True(DialogueService.Instance.Controller.IsDialogueRunning());

        host.Line("click DialogueSpeech");
        host.Line("click DialogueSpeech");
        Assert.Contains("[Host] Answers: Answer0 = This is your home now., Answer1 = Some people here will say strange words to you.", host.Log);

        host.Line("click Answer1");
        Assert.True(Shown(host, "What kind of words?"));
        host.Line("click DialogueSpeech");

        Assert.False(DialogueService.Instance.Controller.IsDialogueRunning());
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<DialoguePanel>());
        Assert.True(GlobalProperties.Get<bool>("Ch1WarnStrangeWords"));
        Assert.Contains(CharacterMoodMatrix.Instance.Traits, trait => trait.Name == "WarnedAboutGerman");
        Assert.DoesNotContain("Story_Day_001", host.Line("listmandatory"));
    }

    /// <summary>
    /// A cancelled dialogue stops at once, but the day's dialogue activity keeps waiting for it; a
    /// prompt waits while the child can't be talked to (hiding) and is said once the child is back.
    /// </summary>
    [Fact]
    public void CancelAndRestrictionsHoldDialogueBack()
    {
        var host = Play.NewGame("Klaus");
        Assert.True(host.RunUntil(() => DialogueService.Instance.Controller.IsDialogueRunning(), 10f));
        host.Line("canceldialogue");
        Assert.False(DialogueService.Instance.Controller.IsDialogueRunning());
        Assert.Contains("#Story_Day_001@Start", host.Line("listmandatory"));

        host.Line("set ChildAwayState HideAndSeek");
        host.Line("prompt Tickled");
        Assert.False(GameManager.Instance.CanTalkToChild());
        Assert.DoesNotContain(host.Log, line => line.Contains("'GlobalPrompts@Tickled'"));

        host.Line("set ChildAwayState Available");
        Assert.Contains(host.Log, line => line.Contains("invoked event 'GlobalPrompts@Tickled'"));
        Assert.True(Shown(host, "Hehe, stop it!"));
    }

    /// <summary>
    /// Day 2's story dialogue branches on the HasItem evaluator: with berries in the inventory
    /// the child asks to bake.
    /// </summary>
    [Fact]
    public void EvaluatorChoosesTheBranch()
    {
        var host = Play.NewGame("Klaus");
        host.Line("canceldialogue");
        host.Line("add item Berries");
        host.Line("changeday 2");
        Assert.True(Shown(host, "Good morning. It smells nice in the kitchen."));

        host.Line("click DialogueSpeech");

        Assert.True(Shown(host, "Can we bake something with the berries?"));
        Assert.False(Shown(host, "Is there anything to eat?"));
    }

    /// <summary>
    /// A line with variants is shown in the chosen child's variant; a prompt with no event of the
    /// day falls back to the global prompts, and its contextual text (%ChildMood) is filled in.
    /// </summary>
    [Fact]
    public void VariantLineAndContextualPrompt()
    {
        var host = Play.NewGame("Karin");
        Assert.True(host.RunUntil(() => Shown(host, "Good morning. Did you sleep at all?"), 10f));
        host.Line("click DialogueSpeech");
        Assert.True(Shown(host, "Is this really where I live now? A girl needs her own room."));
        host.Line("canceldialogue");

        host.Line("prompt AteFood");

        Assert.Contains(host.Log, line => line.Contains("invoked event 'GlobalPrompts@AteFood'"));
        Assert.True(Shown(host, "That was good, I feel happy now.") || Shown(host, "That was good, I feel tired now."));
    }
}
