using System;
using System.IO;
using System.Reflection;
using LantaroHost;
using PRIBEVAN;
using UnityEngine;
using Xunit;

/// <summary>
/// What the job tests share: a new persistent data folder, a boot through the host's own set-up, and a new game
/// started from the main menu as a user does it (the child's button, then "new game").
/// </summary>
static class Play
{
    internal static string NewFolder()
    {
        return Path.Combine(Path.GetTempPath(), "lantaro-test-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>Boots the game as the host does, from the state a new process has (the tests boot many times in one).</summary>
    internal static Host Boot(string folder, string serverFolder = null)
    {
        Engine.Reset();
        ClearSessionStatics(Path.GetFullPath(folder));
        return Host.Boot(folder, serverFolder);
    }

    internal static Host NewGame(string child = "Klaus", string folder = null)
    {
        var host = Boot(folder ?? NewFolder());
        host.Line("click " + child + "Button");
        host.Line("click NewGameButton");
        Assert.True(host.RunUntil(() => ServiceManager.Instance.FinishedPulse, 30f), "the first day was not set up");
        return host;
    }

    /// <summary>Plays the dialogue on screen to its end, taking the first answer where there are answers.</summary>
    internal static void PlayDialogue(Host host)
    {
        while (DialogueService.Instance.Controller.IsDialogueRunning())
            host.Line(GameObject.Find("Answer0") != null ? "click Answer0" : "click DialogueSpeech");
    }

    /// <summary>Ends the day as a user does: six presses on the calendar within one period.</summary>
    internal static void EndDay(Host host)
    {
        for (int i = 0; i < 5; i++) host.Click("Calendar");
        host.Line("click Calendar");
    }

    /// <summary>The game's own stores that outlive the scenes in one process are emptied.</summary>
    static void ClearSessionStatics(string folder)
    {
        SceneService.LoadedScenes.Clear();
        GlobalProperties.Instance.DeregisterAll();
        GlobalProperties.Instance.Clear();
        GameRules<FrameworkRules>.Instance.Clear();
        GameRules<Lantaro.MyChild.MyChildRules>.Instance.Clear();
        // A ball left in play holds every dialogue back (GameManager's NotPlayingWithBall); a new process starts without.
        Lantaro.MyChild.GameManager.SetIsBallBeingPlayedWith(false);
        // The clock's property caches time their refresh on the real-time clock, which starts again at 0.
        foreach (var field in new[] { "_lastTimeCheckMinorPeriod", "_lastTimeCheckPlace", "_lastTimeCheckPeriodOfDay" })
            typeof(GameTimeService).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
        // The key-value stores (settings, achievement counters) read their folder once per process and keep
        // their entries in statics: they follow this boot's folder and start empty.
        foreach (var store in new[] { typeof(DataSave_GARLEDEX), typeof(AchievementDataSave1), typeof(AchievementDataSave) })
            store.GetField("path", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, folder + "/SaveData");
        DataSave_GARLEDEX.dataDic.Clear();
        AchievementDataSave1.dataDic.Clear();
        AchievementDataSave.dataDic.Clear();
        AchievementDataSave.handcraft.Clear();
        AchievementDataSave.toy.Clear();
        AchievementDataSave.ingredient.Clear();
        // The store is set up once per process: this boot's purchasing service sets it up again.
        foreach (var field in new[] { "_storeController", "_deviceSpecificStoreExtensions" })
            typeof(Lantaro.MyChild.PurchasingService).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }
}
