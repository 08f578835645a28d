using System;
using System.IO;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using LantaroHost;
using PRIBEVAN;
using TMPro;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The story and meta jobs: each test boots the game through the host and plays it with
/// clicks and the game's console commands.
/// </summary>
public class StoryTests
{
    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;
    }

    /// <summary>
    /// The first chapter ends with day 2: the summary shows the parenting statistics and the
    /// chapter's choices (each with the share of players who chose the same) and reports them
    /// under the chapter's name; continuing starts the second chapter and writes its save; the
    /// chapter menu then shows the chapter's title and its first day; the end of the last chapter, continued
    /// from its save, shows the completed game.
    /// </summary>
    [Fact]
    public void ChapterEndShowsSummaryAndStatistics()
    {
        string folder = NewFolder();
        var host = NewGame(folder: folder);
        host.Line("changeday 2");
        host.Line("set Hopeful 40.5");
        Assert.Equal("Hopeful", host.Line("get Parenting"));
        host.Line("set Ch1WarnStrangeWords true");
        EndDay(host);

        Assert.Contains("StatsContinueButton", host.Scenes.Clickable());
        Assert.Equal("40%\n" + LocalisationService.GetText("Menu_ChapterMenu_OptimisticStat"), Text("greenStat"));
        var share = GameRules<MyChildRules>.Get<GameStat>(GameStat.GetRuleName("FirstChapter", 0)).Percentage;
        Assert.Equal(string.Format(LocalisationService.GetText("ChapterRules_FirstChapterPositiveUserChoices_0"), Math.Round(share, 1) + "%"), Text("Question"));
        // A choice not taken shows the share of the players who did not take it either.
        var other = GameRules<MyChildRules>.Get<GameStat>(GameStat.GetRuleName("FirstChapter", 1)).Percentage;
        Assert.Equal(string.Format(LocalisationService.GetText("ChapterRules_FirstChapterNegativeUserChoices_1"), Math.Round(100 - other, 1) + "%"),
            GameObject.Find("Choice1").transform.Find("Question").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(2, GameTimeService.Instance.Day);

        host.Line("click StatsContinueButton");
        Assert.Contains("FirstChapterStats", UnityEngine.Analytics.Analytics.SentEvents);
        Assert.Contains("FirstChapterUserChoices", UnityEngine.Analytics.Analytics.SentEvents);
        Assert.DoesNotContain("StatsContinueButton", host.Scenes.Clickable());
        Assert.Equal("SecondChapter", host.Line("get Chapter"));
        Assert.Equal(4, GameTimeService.Instance.Day);
        Assert.True(File.Exists(Path.Combine(folder, "Saves", "ChapterSave", "SecondChapter.json")));

        host.Line("click BackToMenuButton");
        host.Line("click ChaptersButton");
        var button = GameObject.Find("SecondChapterButton");
        Assert.Equal(LocalisationService.GetText("ChapterRules_SecondChapterTitle"), button.transform.Find("Title").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("21", button.transform.Find("Date").GetComponent<TextMeshProUGUI>().text);

        // The last chapter's end shows the completed game and prunes the autosaves instead of starting a day.
        // A chapter may have fewer than three choices (here the test's own data drops the last one).
        host.Line("click SecondChapterButton");
        GameRules<MyChildRules>.Get<Chapter>("SecondChapter").UserChoices.RemoveAt(2);
        EndDay(host);
        host.Line("click StatsContinueButton");
        Assert.True(host.RunUntil(() => GameObject.Find("CompletedGamePanel") != null, 10f));
        Assert.Equal(4, GameTimeService.Instance.Day);
        Assert.False(File.Exists(Path.Combine(folder, "Saves", "GameAutosave", "AutoSave.json")));
    }

    /// <summary>
    /// The game starts in summer (the season's macro sets "Season"); the market stock comes
    /// into the shop on day 2 and leaves it on day 4; the global event macros run on the day change
    /// and on a fired activity event.
    /// </summary>
    [Fact]
    public void SeasonsTimedStockAndGlobalEventMacros()
    {
        var host = NewGame();
        var shop = GameRules<MyChildRules>.Get<GameInventory>("ShopInventory");
        Assert.Equal("Summer", host.Line("get Season"));
        Assert.False(shop.HaveItem("Berries"));

        host.Line("set Today/HasPlayedBall true");
        host.Line("changeday 2");
        Assert.True(shop.HaveItem("Berries") && shop.HaveItem("RedSweater"));
        Assert.Equal("2", host.Line("get PreviousStockingDate"));
        Assert.Equal("False", host.Line("get Today/HasPlayedBall"));

        host.Line("changeday 4");
        Assert.False(shop.HaveItem("Berries") || shop.HaveItem("RedSweater"));

        Assert.DoesNotContain(CharacterMoodMatrix.Instance.Traits, trait => trait.Name == "EatGoodFood");
        host.Line("fire GlobalEvent/Activity/Bake");
        Assert.Contains(CharacterMoodMatrix.Instance.Traits, trait => trait.Name == "EatGoodFood");
    }

    /// <summary>
    /// Taking the ball up for a game counts a ball game in the achievement counters and
    /// unlocks the first ball achievement on Steam; the end of the first chapter unlocks its Steam
    /// achievement. The counter is kept in the achievement file across starts, and the framework's
    /// achievement rules stay locked (nothing here reaches a platform that could unlock them).
    /// </summary>
    [Fact]
    public void AchievementCountersAndSteamUnlocks()
    {
        string folder = NewFolder();
        var host = NewGame(folder: folder);
        bool achieved;
        Assert.False(Steamworks.SteamUserStats.GetAchievement(AchievementNameKeys.PlayTogether, out achieved) && achieved);
        host.Line("goto Livingroom");
        host.Line("canceldialogue");
        host.Line("click Ball_Inactive");
        Assert.Equal(1, AchievementDataSave1.GetData_Int("playBall"));
        Assert.True(Steamworks.SteamUserStats.GetAchievement(AchievementNameKeys.PlayTogether, out achieved) && achieved);

        host.Line("changeday 2");
        EndDay(host);
        Assert.True(Steamworks.SteamUserStats.GetAchievement("Acco1", out achieved) && achieved);

        Play.Boot(folder);
        AchievementDataSave1.InitData();
        Assert.Equal(1, AchievementDataSave1.GetData_Int("playBall"));
    }

    /// <summary>
    /// The store here sells nothing: "buy" shows the product, is declined, and the failure
    /// panel shows the reason; restoring finds nothing; the full game stays unpaid.
    /// </summary>
    [Fact]
    public void FullGamePurchaseIsDeclinedAndRestoreFindsNothing()
    {
        var host = Play.Boot(NewFolder());
        Assert.False(PurchasingService.Instance.PlayerHasBoughtFullProduct());
        host.Line("click BuyFullGameButton");
        Assert.Equal(PurchasingService.PAYWALL_ID, GameObject.Find("BuyFullGameButton").transform.Find("Title").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Error: \nPaymentDeclined", Text("FailureReason"));
        Assert.False(PurchasingService.Instance.PlayerHasBoughtFullProduct());

        host.Line("click CloseFailureButton");
        Assert.Null(GameObject.Find("FailureReason"));
        // The game restores on Apple's platforms only.
        Application.platform = RuntimePlatform.IPhonePlayer;
        try
        {
            host.Line("click RestorePurchasesButton");
        }
        finally
        {
            Application.platform = RuntimePlatform.WindowsPlayer;
        }
        Assert.Contains(host.Log, line => line.Contains("nothing to restore"));
        Assert.False(PurchasingService.Instance.PlayerHasBoughtFullProduct());
    }
}
