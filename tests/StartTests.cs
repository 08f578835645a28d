using System;
using System.IO;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using LantaroHost;
using PRIBEVAN;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The start: each test boots the game through the host's own set-up (Host.Boot) and plays it
/// as a user does, with clicks and console lines.
/// </summary>
public class StartTests
{
    static string AutoSaveFile(string folder)
    {
        return Path.Combine(folder, "Saves", "GameAutosave", "AutoSave.json");
    }

    /// <summary>
    /// The boot sets the save store and every service up, loads the language, runs the boot
    /// sequence's parts and opens the main menu, and the log says so. A click on the continue button,
    /// which the menu hides while there is no save, finds nothing; an unknown console line is answered.
    /// </summary>
    [Fact]
    public void BootReachesTheMainMenu()
    {
        var host = Play.Boot(NewFolder());

        Assert.True(host.Scenes.IsMenuOpen(Scenes.StartMenu));
        Assert.False(host.Scenes.IsMenuOpen(Scenes.ChapterMenu));
        Assert.True(ServiceManager.Instance.AreServicesSetup());
        Assert.True(LocalisationService.Instance.IsSetup() && AssetBundleService.Instance.IsSetup() && SoundService.Instance.IsSetup());
        Assert.Equal("English", LocalisationService.Instance.Language);
        Assert.True(LocalisationService.Instance.IsTranslationLoaded("English"));
        Assert.Empty(host.Scenes.BootSequence.BootSequenceParts);
        Assert.True(DataSave_GARLEDEX.dataDic.ContainsKey("MCL_Intro_Seen"));
        Assert.Contains(host.Log, line => line.StartsWith("[Host] Main menu open: StartMenu, language English"));

        Assert.StartsWith("No active object named 'ContinueButton'", host.Line("click ContinueButton"));
        Assert.StartsWith("Error: unknown command", host.Line("get Day"));
        Assert.True(host.Scenes.IsMenuOpen(Scenes.StartMenu));
    }

    /// <summary>
    /// With either child, a new game loads the rules and "Main", sets day 1 up, broadcasts
    /// GameLoaded and writes the first autosave. A second press on "new game" while it loads is
    /// refused by the scene loader.
    /// </summary>
    [Fact]
    public void NewGameWithEitherChildStartsDayOne()
    {
        foreach (var child in new[] { "Klaus", "Karin" })
        {
            string folder = NewFolder();
            var host = Play.Boot(folder);
            host.Line("click " + child + "Button");
            host.Click("NewGameButton");
            host.Click("NewGameButton");
            Assert.True(host.RunUntil(() => ServiceManager.Instance.FinishedPulse, 30f));
            host.RunFor(1f);

            Assert.Contains(host.Log, line => line.Contains("Already started loading"));
            Assert.True(SceneService.IsSceneLoaded(Scenes.MainScene));
            Assert.True(GameRules<MyChildRules>.Contains<IDayConfig>("Day001"));
            Assert.Equal(1, GameTimeService.Instance.Day);
            Assert.True(GameManager.Instance.IsLoaded && LocalisationService.Instance.IsLoaded && SoundService.Instance.IsLoaded);
            Assert.False(host.Scenes.IsMenuOpen(Scenes.StartMenu));
            Assert.True(File.Exists(AutoSaveFile(folder)));
            Assert.Equal("1", host.Line("get Day"));
            Assert.Equal(child, host.Line("get ChosenCharacter"));
        }
    }

    /// <summary>
    /// A game is played a little (a property, an item, a trait) and its day ended, which autosaves it;
    /// a second run with that folder shows the continue button, and continuing restores what was saved and
    /// shows the living room with the day's opening dialogue. Before any save there is no continue button.
    /// </summary>
    [Fact]
    public void ContinueRestoresTheAutosave()
    {
        string folder = NewFolder();
        Assert.StartsWith("No active object", Play.Boot(folder).Line("click ContinueButton"));
        var host = NewGame("Karin", folder);
        host.Line("set Comfort 0.5");
        host.Line("add item Flowers");
        host.Line("add buff BrokenPromise");
        EndDay(host);
        Assert.Equal(2, GameTimeService.Instance.Day);
        // The saved datasets keep an enum property's type alias, and leave out those marked DontSave (game events).
        string saved = DataSave_GARLEDEX.dataDic.First(kv => kv.Key.EndsWith("GlobalProperties/GamePropertyRules")).Value;
        Assert.Contains("\"Type\": \"ChildState\"", saved);
        Assert.DoesNotContain(DataSave_GARLEDEX.dataDic.Keys, key => key.Contains("GameEventRules"));

        host = Play.Boot(folder);
        Assert.Contains("ContinueButton", host.Scenes.Clickable());
        host.Line("click ContinueButton");
        Assert.True(host.RunUntil(() => ServiceManager.Instance.FinishedPulse, 30f));
        host.RunFor(1f);

        Assert.Equal(2, GameTimeService.Instance.Day);
        Assert.Equal("Karin", GlobalProperties.Get<string>("ChosenCharacter"));
        Assert.Equal(0.5f, GlobalProperties.Get<float>("Comfort"));
        Assert.IsType<InteractionState>(GlobalProperties.Instance["ChildInteractionState"].Value);
        Assert.True(GameRules<FrameworkRules>.Contains<IGameEvent>("Sample/Chain"));
        Assert.True(GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").HaveItem("Flowers"));
        Assert.Contains(CharacterMoodMatrix.Instance.Traits, trait => trait.Name == "BrokenPromise");
        Assert.Equal("LivingRoom", host.Line("get Place"));
        Assert.Contains("LivingRoomToBedroom", host.Scenes.Clickable());
        Assert.Contains(host.Log, line => line.Contains("Running dialogue event: Story_Day_002@Start"));
        Assert.Contains("DialogueSpeech", host.Scenes.Clickable());
    }

    /// <summary>
    /// The end of the first chapter's last day (its summary closed) autosaves and writes the second chapter's
    /// save; back to
    /// the menu closes the game and its rooms without an exception; a second new game loads fresh rooms; the
    /// chapter menu offers only the chapter that was saved, and continuing from it restores its day; the
    /// console's "quit" and the menu's quit button each end the game.
    /// </summary>
    [Fact]
    public void SaveLeaveContinueFromChapterAndQuit()
    {
        string folder = NewFolder();
        var host = NewGame("Klaus", folder);
        var firstBall = GameObject.Find("Ball_Inactive");
        host.Line("changeday 2");
        EndDay(host);
        host.Line("click StatsContinueButton");
        Assert.True(File.Exists(AutoSaveFile(folder)));
        Assert.True(File.Exists(Path.Combine(folder, "Saves", "ChapterSave", "SecondChapter.json")));

        int logged = host.Log.Count;
        string menu = host.Line("click BackToMenuButton");
        Assert.True(host.Scenes.IsMenuOpen(Scenes.StartMenu));
        host.RunFor(2f);
        Assert.DoesNotContain(host.Log.Skip(logged), line => line.Contains("Exception"));
        Assert.False(SceneService.IsSceneLoaded(Scenes.MainScene));
        Assert.False(SceneService.IsSceneLoaded("Locations/LivingRoom"));
        Assert.DoesNotContain("Ball_Inactive", menu);
        Assert.Null(GameObject.Find("Ball_Inactive"));
        Assert.Null(GameObject.Find("BackToMenuButton"));

        host.Line("click NewGameButton");
        Assert.True(host.RunUntil(() => ServiceManager.Instance.FinishedPulse, 30f));
        Assert.Equal(1, GameTimeService.Instance.Day);
        var ball = GameObject.Find("Ball_Inactive");
        Assert.True(ball != null && ball != firstBall);
        Assert.Contains("LivingRoomToBedroom", host.Scenes.Clickable());
        host.Line("click BackToMenuButton");

        host.Line("click ChaptersButton");
        Assert.True(host.Scenes.IsMenuOpen(Scenes.ChapterMenu));
        Assert.StartsWith("No active object", host.Line("click FirstChapterButton"));
        host.Line("click SecondChapterButton");
        Assert.True(host.RunUntil(() => ServiceManager.Instance.FinishedPulse, 30f));
        host.RunFor(1f);
        Assert.Equal(4, GameTimeService.Instance.Day);
        Assert.Equal("4", host.Line("get Day"));

        host.Line("quit");
        Assert.True(host.Quit);

        host = Play.Boot(folder);
        Assert.False(host.Quit);
        host.Line("click QuitButton");
        Assert.True(host.Quit);
    }
}
