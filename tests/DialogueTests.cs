using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Lantaro.MyChild;
using PRIBEVAN;
using PRIBEVAN.Events;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

// The Unity stand-in (objects, frames, input, log) is one per process, so tests must not run at
// the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// J23/J24: a dialogue file of the test's own (tests/Data/DialogueTest.json) is played through
/// DialogueService, the runner and DialogueImplementation, with the dialogue panel and its answers
/// built as the scene holds them.
/// </summary>
public class DialogueTests
{
    const float FrameTime = 1f / 30f;

    /// <summary>
    /// Two lines are shown and each waits for a press; a "set" command sets a variable; a custom
    /// macro runs; a macro line with too few words is reported and skipped; the chosen option leads
    /// to its node, where an "if" reads the variable back. The service then hears the dialogue
    /// complete, and the file's statistics count the tree.
    /// </summary>
    [Fact]
    public void DialoguePlaysLinesOptionCommandAndMacro()
    {
        var errors = new List<string>();
        Application.LogCallback onLog = (message, stack, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception) errors.Add(message);
        };
        try
        {
            // Reset also drops earlier log listeners, so the test listens after it.
            Engine.Reset();
            Application.logMessageReceived += onLog;
            Assert.True(GlobalProperties.Instance.LoadAllRules());
            GlobalProperties.Set("ChosenCharacter", "Klaus", true);
            GlobalProperties.Set("DialogueTest/Mood", 0, true);
            // A new game starts the dialogue statistics afresh.
            Dialogue.CreateAndSaveDefaultStatisticsList();

            var answers = BuildDialogueUI();
            var runner = new GameObject("Dialogue", typeof(Dialogue), typeof(DialogueImplementation));
            var implementation = runner.GetComponent<DialogueImplementation>();

            var services = new GameObject("Services");
            services.AddComponent<ServiceManager>();
            services.AddComponent<SceneService>();
            services.AddComponent<Game>();
            services.AddComponent<AssetBundleService>();
            services.AddComponent<LocalisationService>();
            services.AddComponent<DialogueService>();

            // Everything starts and registers; then the game reports itself loaded, as the scene
            // loader does once a day is set up.
            Engine.Frame(FrameTime);
            services.Broadcast<GameLoaded>();
            ServiceManager.Instance.FinishedPulse = true;

            var given = new List<string>();
            DialogueService.Instance.Settings.MacroSettings.AddMacroExecutor(new MacroExecutor("give", args => given.Add(args[1]), 2));

            Resources.Register("Dialogue/DialogueTest", new TextAsset(File.ReadAllText(DataFile("DialogueTest.json"))) { name = "DialogueTest" });
            var dialogueEvent = new DialogueGameEvent { Name = "DialogueTest", File = "Dialogue/DialogueTest", Sequence = "Start" };
            dialogueEvent.PreProcess();
            dialogueEvent.Process();
            Assert.NotNull(dialogueEvent.Text);

            RunUntil(() => Game.IsReady() && DialogueService.Instance.IsLoaded);
            string completed = null;
            DialogueService.Instance.RegisterForComplete(name => completed = name);
            DialogueService.Instance.Run(dialogueEvent);

            AssertLineShown(implementation, "Good morning, little one.");
            Press();
            AssertLineShown(implementation, "The kettle is already warm.");
            Press();

            RunUntil(() => answers.MultipleAnswers[0].gameObject.activeSelf);
            Assert.Equal("Go for a walk", answers.MultipleAnswers[0].TextBox.text);
            Assert.Equal("Stay inside", answers.MultipleAnswers[1].TextBox.text);
            Assert.Equal(3, GlobalProperties.Get<int>("DialogueTest/Mood"));
            Assert.Equal(new[] { "Apple" }, given);
            Assert.Contains(errors, e => e.Contains("Macro could not run") && e.Contains("give"));

            // The answer button's handler.
            answers.Component.SelectAnswer(0);

            AssertLineShown(implementation, "The path by the lake is frozen.");
            Press();
            AssertLineShown(implementation, "You hum a song on the way.");
            Press();

            RunUntil(() => completed != null);
            Assert.Equal("DialogueTest", completed);
            Assert.False(DialogueService.Instance.Controller.IsDialogueRunning());

            Dictionary<string, int> amounts;
            int trees;
            Assert.True(DialogueService.Instance.TryGetStatistics("DialogueTest", out amounts, out trees));
            Assert.Equal(1, trees);
            Assert.Equal(1, amounts["Green"]);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            Engine.Reset();
        }
    }

    class Answers
    {
        public DialogueAnswers Component;
        public DialogueAnswer[] MultipleAnswers;
    }

    /// <summary>
    /// The dialogue panel with its speech and options panels, text boxes and answers. The objects
    /// are filled in while inactive and woken together, as a scene load does.
    /// </summary>
    static Answers BuildDialogueUI()
    {
        var root = new GameObject("DialogueUI");
        root.SetActive(false);

        var panel = Panel<DialoguePanel>(root, "DialoguePanel");
        var speech = Panel<BasicMenuPanel>(panel.gameObject, "DialogueSpeech");
        var options = Panel<BasicMenuPanel>(panel.gameObject, "DialogueOptions");
        SetField(panel, "_otherTextPanel", speech);
        SetField(panel, "_otherOptionsPanel", options);

        panel.Text = Child(speech.gameObject, "Text").AddComponent<TextMeshProUGUI>();
        panel.WaitingText = Child(speech.gameObject, "WaitingText").AddComponent<TextMeshProUGUI>();

        var answers = Child(options.gameObject, "Answers").AddComponent<DialogueAnswers>();
        SetField(answers, "_canvasGroup", options.GetComponent<CanvasGroup>());
        SetField(answers, "_singleAnswer", Answer(answers.gameObject, "SingleAnswer"));
        var multiple = new[] { Answer(answers.gameObject, "Answer0"), Answer(answers.gameObject, "Answer1"), Answer(answers.gameObject, "Answer2") };
        SetField(answers, "_multipleAnswers", multiple);
        SetField(panel, "_dialogueAnswers", answers);

        root.SetActive(true);
        return new Answers { Component = answers, MultipleAnswers = multiple };
    }

    /// <summary> A named panel with its canvas group and (empty) inspector callbacks. </summary>
    static T Panel<T>(GameObject parent, string name) where T : AbstractNamedPanel
    {
        var panel = Child(parent, name).AddComponent<T>();
        panel.gameObject.AddComponent<CanvasGroup>();
        SetField(panel, "_name", name);
        panel.OnEnabledCallback = new UnityEvent();
        panel.OnEnablingCallback = new UnityEvent();
        panel.OnDisabledCallback = new UnityEvent();
        panel.OnDisablingCallback = new UnityEvent();
        return panel;
    }

    static DialogueAnswer Answer(GameObject parent, string name)
    {
        var answer = Child(parent, name).AddComponent<DialogueAnswer>();
        SetField(answer, "_textBox", Child(answer.gameObject, "Text").AddComponent<TextMeshProUGUI>());
        return answer;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary> Sets a serialized field, as the scene data would. </summary>
    static void SetField(object target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary> Waits until the line is the text on the panel and fully revealed. </summary>
    static void AssertLineShown(DialogueImplementation implementation, string line)
    {
        RunUntil(() => implementation.Panel.Text.text == line && implementation.Panel.Text.maxVisibleCharacters >= line.Length);
    }

    /// <summary> A tap: down for one frame, then up. </summary>
    static void Press()
    {
        Input.FeedKey(KeyCode.Mouse0, true);
        Engine.Frame(FrameTime);
        Input.FeedKey(KeyCode.Mouse0, false);
        Engine.Frame(FrameTime);
    }

    static void RunUntil(Func<bool> condition, int maxFrames = 600)
    {
        for (int frame = 0; frame < maxFrames; frame++)
        {
            if (condition())
            {
                return;
            }
            Engine.Frame(FrameTime);
        }
        Assert.True(condition(), "Condition not met within " + maxFrames + " frames");
    }

    static string DataFile(string name)
    {
        foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "tests", "Data", name);
                if (File.Exists(path))
                {
                    return path;
                }
            }
        }
        throw new FileNotFoundException(name);
    }
}
