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
/// Items: inventories and their displays, the work room and mail, the diary and the history book.
/// Each test boots the game through the host, starts a new game and drives it with clicks and console lines.
/// </summary>
public class ItemsTests
{
    static GameInventory Inventory(string name)
    {
        return GameRules<MyChildRules>.Get<GameInventory>(name);
    }

    static string Shown(string itemDisplay)
    {
        var display = GameObject.Find(itemDisplay).GetComponent<ItemDisplay>();
        return display.Image.enabled ? display.GameItem.Name : null;
    }

    static string Text(string parent, string child)
    {
        var t = GameObject.Find(parent).transform.Find(child);
        var tmp = t.GetComponent<TMPro.TextMeshProUGUI>();
        return tmp != null ? tmp.text : t.GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>
    /// The inventory panel's carousel shows the player's items three at a time and pages with its next and
    /// previous buttons; items added and removed on the console show there at once.
    /// </summary>
    [Fact]
    public void InventoryCarousel()
    {
        var host = NewGame();
        var player = Inventory("PlayerInventory");
        host.Line("click InventoryButton");
        var sorted = player.SortedItems.Select(i => i.Name).ToList();
        Assert.Equal(sorted[0], Shown("MiddleItem"));
        Assert.Equal(sorted[1], Shown("NextItem"));
        Assert.Equal(sorted.Last(), Shown("PreviousItem"));
        host.Line("click NextItemButton");
        Assert.Equal(sorted[1], Shown("MiddleItem"));
        host.Line("click PreviousItemButton");
        host.Line("click PreviousItemButton");
        Assert.Equal(sorted.Last(), Shown("MiddleItem"));

        // The last item goes: the carousel starts over; an item added comes last, so it shows before the first.
        host.Line("remove item " + sorted.Last());
        Assert.Equal(sorted[0], Shown("MiddleItem"));
        Assert.DoesNotContain(sorted.Last(), new[] { Shown("PreviousItem"), Shown("NextItem") });
        host.Line("add item Flowers");
        Assert.Equal("Flowers", Shown("PreviousItem"));
        host.Line("remove item Porridge");
        Assert.Equal(2, player.NumItem("Porridge"));
        Assert.Equal("Porridge", Shown("MiddleItem"));

        // Down to three items with the third in the middle: when it goes, the two left are shown.
        foreach (var item in player.SortedItems.Select(i => i.Name).Skip(3).ToList())
            while (player.HaveItem(item)) host.Line("remove item " + item);
        var three = player.SortedItems.Select(i => i.Name).ToList();
        host.Line("click NextItemButton");
        host.Line("click NextItemButton");
        Assert.Equal(three[2], Shown("MiddleItem"));
        while (player.HaveItem(three[2])) host.Line("remove item " + three[2]);
        Assert.Equal(three[0], Shown("MiddleItem"));
        Assert.Equal(three[1], Shown("NextItem"));
    }

    /// <summary>
    /// On day 2 the evening's mail comes on the mail panel; closing it files the aunt's letter with the
    /// documents, and the form due that day becomes the next task, required in the documents. In the work room
    /// the pile shows only that form: read up close, answered line by line and sent, which puts the close-up
    /// away; the letters show it too, and the photos the family photo.
    /// </summary>
    [Fact]
    public void MailAndTheWorkRoom()
    {
        var host = NewGame();
        PlayDialogue(host);
        host.Line("changeday 2");
        PlayDialogue(host);
        host.Line("major Evening");
        Assert.True(GlobalProperties.Get<bool>("HasUnreadMail"));
        Assert.Equal("A letter", Text("MailPanel", "Title"));
        host.Line("click CloseMailButton");
        Assert.False(GlobalProperties.Get<bool>("HasUnreadMail"));
        var documents = Inventory("DocumentsInventory");
        Assert.True(documents.HaveItem("LetterFromAunt"));
        Assert.True(documents.IsRequired("ChildBenefitForm"));

        host.Line("goto Workroom");
        Assert.Equal("3", Text("Documents", "DocumentCount"));
        Assert.Equal("ChildBenefitForm", Shown("Document"));
        Assert.Null(GameObject.Find("NextDocumentButton"));
        host.Line("click DocumentButton");
        Assert.Equal("Child benefit form", Text("CloseUp", "CloseUp_TitleText(Clone)/Title"));
        Assert.Null(GameObject.Find("SendButton"));
        host.Line("click RespondButton");
        Assert.Equal("Signed and returned.", Text("CloseUp", "Response"));
        // One line of the answer shows per click; the last one brings the send button.
        int lines = GameObject.Find("Response").GetComponent<TMPro.TextMeshProUGUI>().textInfo.lineCount;
        for (int i = 1; i < lines; i++) host.Click("WriteButton");
        Assert.Null(GameObject.Find("SendButton"));
        host.Line("click WriteButton");
        Assert.NotNull(GameObject.Find("SendButton"));
        host.Line("click SendButton");
        Assert.Null(GameObject.Find("CloseUp_TitleText(Clone)"));
        // Writing it was the day's task: only bedtime is left.
        Assert.Equal("Current mandatory tasks : \tGetInBed", host.Line("listmandatory").Trim());

        host.Line("click LettersButton");
        Assert.Equal("Child benefit form", Text("Letters", "Title"));
        host.Line("click LetterRightButton");
        Assert.Equal(string.Empty, Text("Letters", "Title"));
        host.Line("click CloseLettersButton");
        Assert.Null(GameObject.Find("Letters"));

        host.Line("click PicturesButton");
        Assert.NotNull(GameObject.Find("Picture0"));
        Assert.Null(GameObject.Find("Picture1"));
        // Out of the room its buttons do nothing.
        host.Line("goto Livingroom");
        host.Line("click LettersButton");
        Assert.Null(GameObject.Find("Letters"));
    }

    /// <summary>
    /// A history page unlocked on the console marks the books unread and puts a note up; the history book
    /// opens on its chapter page, bookmarked, and pages on to the unlocked page (its title and text filled
    /// in); it is then read. The diary holds a page per photo or
    /// drawing the player has, and pages on with its next button.
    /// </summary>
    [Fact]
    public void HistoryBookAndDiary()
    {
        var host = NewGame();
        host.Line("add historical This_Place");
        Assert.True(GlobalProperties.Get<bool>("Game/HasUnlockedDiary") && GlobalProperties.Get<bool>("Game/HasUnreadDiary"));
        Assert.True(Game.Find<NotePanel>("NotePanel").IsQueued<NoteNotification>("JournalNote"));

        host.Line("click HistoryButton");
        Assert.False(GlobalProperties.Get<bool>("Game/HasUnreadDiary"));
        Assert.Equal("After the war", Text("HistoryPages", "PageTurner/RightNext/HistoricalChapter(Clone)/titleField1"));
        Assert.Equal(0, GameObject.Find("HistoryPages").GetComponent<HistoricalPageLoader>().BookmarkPages[0]);
        host.Line("click HistoryNextPageButton");
        Assert.Equal("This place", Text("HistoryPages", "PageTurner/RightNext/HistoricalLayout1(Clone)/titleField1"));
        Assert.Equal("A small village by the sea.", Text("HistoryPages", "PageTurner/RightNext/HistoricalLayout1(Clone)/textField1"));

        host.Line("add item HiddenDrawing");
        host.Line("click DiaryButton");
        var diary = GameObject.Find("DiaryButton").GetComponent<Book>();
        Assert.Equal(2, diary.TotalPageCount);
        var pages = GameObject.Find("DiaryPages").transform.Find("PageTurner/RightNext");
        Assert.Equal("DiaryMonoDrawing(Clone)", pages.GetChild(0).name);
        host.Line("click DiaryNextPageButton");
        Assert.Equal(1, diary.Index);
        Assert.Equal(1, pages.childCount);
        host.Line("click DiaryNextPageButton");
        Assert.Equal(1, diary.Index);
    }

    /// <summary>
    /// The documents keep at most five letters without a due date: a sixth puts the oldest out, a due form
    /// stays. In the work room's letters only a letter that needs no answer can be archived; it goes to the lock
    /// box, which shows it.
    /// </summary>
    [Fact]
    public void DocumentsCapAndArchiveToTheLockBox()
    {
        var host = NewGame();
        var documents = Inventory("DocumentsInventory");
        foreach (var letter in new[] { "LetterFromAunt", "ChurchNotice", "SchoolNotice", "Postcard", "Advert" })
            host.Line("add item " + letter + " DocumentsInventory");
        Assert.True(documents.HaveItem("LetterFromAunt"));
        host.Line("add item CensusForm DocumentsInventory");
        Assert.False(documents.HaveItem("LetterFromAunt"));
        Assert.True(documents.HaveItem("CensusForm") && documents.HaveItem("ChildBenefitForm"));

        host.Line("goto Workroom");
        host.Line("click LettersButton");
        Assert.Equal("Child benefit form", Text("Letters", "Title"));
        Assert.False(GameObject.Find("ArchiveButton").GetComponent<UnityEngine.UI.Button>().interactable);
        host.Line("click LetterRightButton");
        host.Line("click LetterRightButton");
        Assert.Equal("From the church", Text("Letters", "Title"));
        host.Line("click ArchiveButton");
        Assert.False(documents.HaveItem("ChurchNotice"));
        Assert.True(Inventory("LockRoomInventory").HaveItem("ChurchNotice"));

        // The last letter archived, the letters show from the first again: a second click archives nothing.
        while (GameObject.Find("LetterRightButton") != null) host.Line("click LetterRightButton");
        string last = documents.Items.Last().Name;
        host.Line("click ArchiveButton");
        host.Line("click ArchiveButton");
        Assert.True(Inventory("LockRoomInventory").HaveItem(last));
        Assert.Equal("Child benefit form", Text("Letters", "Title"));
        Assert.DoesNotContain(host.Log, line => line.Contains("ArgumentOutOfRangeException"));

        host.Line("click LockBoxButton");
        host.Line("click LockBoxRightButton");
        Assert.Equal("From the church", Text("LockBox", "Title"));
    }
}
