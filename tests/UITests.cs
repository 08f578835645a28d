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
/// The interface: notifications, panels and menus, indicators and state-driven panels. Each test
/// boots the game through the host, starts a new game and drives it with clicks and console lines.
/// </summary>
public class UITests
{
    static string Text(Component panel, string child)
    {
        return panel.transform.Find(child).GetComponent<TMPro.TextMeshProUGUI>().text;
    }

    /// <summary>
    /// The console's queue macro puts a note on the note panel (its icon replaces the cog on the note
    /// button, its text shows) and a tutorial on the upper panel, banners by priority; each goes when its time is up. A type with no
    /// rule is refused.
    /// </summary>
    [Fact]
    public void QueuedNotesAndTutorialsShowAndGo()
    {
        var host = NewGame();
        var note = Game.Find<NotePanel>("NotePanel");
        var upper = Game.Find<UpperPanel>("UpperPanel");

        host.Line("queue queue Note JournalNote");
        Assert.True(note.HasActivateNotification);
        Assert.Equal("A new page was added to the diary.", Text(note, "Text"));
        Assert.True(GameObject.Find("JournalIcon") != null);

        host.Line("queue queue Tutorial Kitchen");
        Func<string> showing = () => upper.HasActivateNotification ? upper.NextNotification.ContentRuleName : null;
        Assert.Equal("Kitchen", showing());
        Assert.Equal("The kitchen", Text(upper, "Header"));

        // The upper panel shows one banner at a time: of those waiting, the higher priority first (an alert
        // before a tutorial), and one queued again while it is already showing or waiting is dropped.
        GConsole.Eval("queue queue Tutorial Cooking");
        GConsole.Eval("queue queue GameAlert OutOfTime");
        GConsole.Eval("queue queue Tutorial Kitchen");
        GConsole.Eval("queue queue GameAlert OutOfTime");
        Assert.True(host.RunUntil(() => showing() == "OutOfTime", 5f));
        Assert.Equal("No time left", Text(upper, "Header"));
        Assert.True(host.RunUntil(() => showing() == "Cooking", 5f));
        Assert.True(host.RunUntil(() => showing() == null, 5f));
        host.RunFor(1f);
        Assert.Null(showing());
        Assert.False(note.HasActivateNotification);
        Assert.Null(GameObject.Find("JournalIcon"));

        host.Line("queue queue Postcard Hello");
        Assert.Contains(host.Log, line => line.Contains("Can't find the notification type: Postcard"));

        // A note with no rule is reported and done with; the next note shows.
        GConsole.Eval("queue queue Note NoSuchNote");
        host.Line("queue queue Note LettersToWrite");
        Assert.Contains(host.Log, line => line.Contains("Notification rule NoSuchNote can't be found"));
        Assert.Equal("There are letters to answer in the workroom.", Text(note, "Text"));
    }

    /// <summary>
    /// In the game the console's show, hide and toggle macros switch a named panel (the inventory, hidden
    /// at start), as does its button; a name no panel has is refused with the closest name. Back at the main
    /// menu, its manager switches to the chapter menu and back.
    /// </summary>
    [Fact]
    public void NamedPanelsAndMenusSwitch()
    {
        var host = NewGame();
        Func<bool> inventoryShown = () => GameObject.Find("InventoryPanel") != null;
        Assert.False(inventoryShown());
        host.Line("show InventoryPanel");
        Assert.True(inventoryShown());
        host.Line("hide InventoryPanel");
        Assert.False(inventoryShown());
        host.Line("toggle InventoryPanel");
        Assert.True(inventoryShown());
        host.Line("click InventoryButton");
        Assert.False(inventoryShown());

        host.Line("show InventoryPanels");
        Assert.Contains(host.Log, line => line.Contains("No Panel named 'InventoryPanels' found, closest match is 'InventoryPanel'"));

        host.Line("click BackToMenuButton");
        Assert.True(host.RunUntil(() => host.Scenes.IsMenuOpen(Scenes.StartMenu), 30f));
        host.Line("click ChaptersButton");
        Assert.True(host.Scenes.IsMenuOpen(Scenes.ChapterMenu) && !host.Scenes.IsMenuOpen(Scenes.StartMenu));
        host.Line("click BackButton");
        Assert.True(host.Scenes.IsMenuOpen(Scenes.StartMenu) && !host.Scenes.IsMenuOpen(Scenes.ChapterMenu));
    }

    /// <summary>
    /// The button of the next task (eating) glows once it can run, not while the day's dialogue is on; the
    /// note button glows while a note is up; the hungry sign follows the child's stomach. The history book's
    /// button glows while there is an unread page (checked when the time changes) and opening the book clears
    /// it; the unread-mail panel follows its property and the cash display its value. The day-to-day panel
    /// covers the day roll. In the work room the flowers stand there while the player has some, and the pen
    /// comes out when the answer is begun (the letter-writing activity starts).
    /// </summary>
    [Fact]
    public void IndicatorsAndStatePanelsFollowTheGame()
    {
        var host = NewGame();
        Assert.DoesNotContain("Glow", host.Line("look EatActivityButton"));
        PlayDialogue(host);
        Assert.Contains("Glow", host.Line("look EatActivityButton"));
        Assert.DoesNotContain("Glow", host.Line("look DrawActivityButton"));

        Assert.DoesNotContain("Glow", host.Line("look NoteButton"));
        host.Line("queue queue Note JournalNote");
        Assert.Contains("Glow", host.Line("look NoteButton"));
        host.RunFor(4f);
        Assert.DoesNotContain("Glow", host.Line("look NoteButton"));

        host.Line("set StomachFull 0.1");
        Assert.Equal("HungryPanel", host.Line("look HungryPanel"));
        host.Line("set StomachFull 0.9");
        Assert.StartsWith("No active object", host.Line("look HungryPanel"));

        Assert.DoesNotContain("Glow", host.Line("look HistoryButton"));
        host.Line("add historical This_Place");
        host.Line("major Afternoon");
        Assert.Contains("Glow", host.Line("look HistoryButton"));
        host.Line("click HistoryButton");
        Assert.False(GlobalProperties.Get<bool>("Game/HasUnreadDiary"));
        host.Line("major Evening");
        Assert.DoesNotContain("Glow", host.Line("look HistoryButton"));

        host.Line("set HasUnreadMail true");
        Assert.Equal("UnreadMailPanel", host.Line("look UnreadMailPanel"));
        host.Line("set HasUnreadMail false");
        Assert.StartsWith("No active object", host.Line("look UnreadMailPanel"));

        host.Line("show InventoryPanel");
        Assert.Contains("Text: 20", host.Line("look Cash"));
        host.Line("set Cash 35");
        Assert.Contains("Text: 35", host.Line("look Cash"));

        Assert.StartsWith("No active object", host.Line("look DayToDayPanel"));
        for (int i = 0; i < 6; i++) host.Click("Calendar");
        Assert.True(host.RunUntil(() => host.Look("DayToDayPanel") == "DayToDayPanel", 10f));
        Assert.True(host.RunUntil(() => host.Look("DayToDayPanel").StartsWith("No active object"), 10f));

        host.Line("goto Workroom");
        Assert.StartsWith("No active object", host.Line("look Flowers"));
        host.Line("add item Flowers");
        Assert.Equal("Flowers: [Flowers]", host.Line("look Flowers"));
        host.Line("click DocumentButton");
        Assert.DoesNotContain("WritingPanel", host.Line("look CloseUp"));
        host.Line("click RespondButton");
        Assert.Contains("WriteButton", host.Line("look WritingPanel"));
    }
}
