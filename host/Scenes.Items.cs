using System.Collections.Generic;
using Lantaro.MyChild;
using Lantaro.MyChild.Inventory;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LantaroHost
{
    /// <summary>
    /// The game's interface for items and notifications: the notification panels (UpperPanel, NotePanel with
    /// its note icons, MailPanel), the player's inventory panel, the diary and the history book with their page
    /// prefabs, and the indicators and state-driven panels on them, in "Main"; the documents, letters, lock box
    /// and photos in the work room ("Locations/WorkRoom").
    /// </summary>
    public sealed partial class Scenes
    {
        public const string WorkRoomScene = "Locations/WorkRoom";

        /// <summary>The book page types the page spawner loads a prefab for (BookPageSpawner.PrefabsToSpawn).</summary>
        static readonly string[] PagePrefabs =
        {
            "DiaryLeftPage", "DiaryChapter", "DiarySummary", "DiaryQuadPhotos", "DiaryDualDrawings", "DiaryMonoDrawing",
            "DiaryPhotoDrawingMix", "HistoricalLeftPage", "HistoricalChapter", "HistoricalLayout1", "HistoricalLayout2",
            "HistoricalLayout3", "HistoricalLayout4", "HistoricalLayout5"
        };

        void RegisterItems()
        {
            SceneManager.RegisterSceneBuilder(WorkRoomScene, BuildWorkRoom);
            foreach (var page in PagePrefabs) Resources.Register("Prefabs/Pages/" + page, PagePrefab(page));
            Resources.Register("Prefabs/DocumentCloseUp/CloseUp_TitleText", CloseUpPrefab("CloseUp_TitleText"));
        }

        // ---- Main: notifications, panels, indicators, inventory and books ----

        void BuildItemsUI(GameObject root)
        {
            var ui = Child(root, "ItemsUI");

            // Banners: tutorials, alerts, prompts, memories, out of resource.
            var upper = ModalPanel<UpperPanel>(ui, "UpperPanel");
            Inspector.Set(upper, "_contextualImage", Child(upper.gameObject, "Icon").AddComponent<Image>());
            Inspector.Set(upper, "_contextualImage2", Child(upper.gameObject, "Picture").AddComponent<Image>());
            Inspector.Set(upper, "_contextualHeader", Child(upper.gameObject, "Header").AddComponent<TMPro.TextMeshProUGUI>());
            Inspector.Set(upper, "_contextualText", Child(upper.gameObject, "Text").AddComponent<TMPro.TextMeshProUGUI>());

            // Notes: the note panel and the note button with its icons (the default "Cog" and one per note kind).
            var note = ModalPanel<NotePanel>(ui, "NotePanel");
            Inspector.Set(note, "_contextualImage", Child(note.gameObject, "Image").AddComponent<Image>());
            Inspector.Set(note, "_contextualText", Child(note.gameObject, "Text").AddComponent<TMPro.TextMeshProUGUI>());
            NoteIconButton noteButton = null;
            noteButton = Button(ui, "NoteButton", () => noteButton.ButtonClick()).gameObject.AddComponent<NoteIconButton>();
            var cog = NoteIcon(noteButton.gameObject, "Cog", true);
            Inspector.Set(noteButton, "_defaultIcon", cog);
            Inspector.Set(noteButton, "_noteIcon", cog);
            Inspector.Set(noteButton, "_allOtherNoteIcons", new List<NoteIcon> { NoteIcon(noteButton.gameObject, "Journal", false), NoteIcon(noteButton.gameObject, "Letter", false), NoteIcon(noteButton.gameObject, "Money", false) });
            // The note button glows while a note is up.
            var noteGlow = noteButton.gameObject.AddComponent<CommandIndicator>();
            Inspector.Set(noteGlow, "_indicatorSettings", ScriptableObject.CreateInstance<IndicatorSettings>());
            noteGlow.Glow = Child(noteButton.gameObject, "Glow");
            var appeared = new PRIBEVAN.Notifications.NotificationAppeared();
            appeared.AddPersistentListener(_ => noteGlow.SetIndicatorState(true));
            Inspector.Set(note, "_onNotificationAppeared", appeared);
            var completed = new PRIBEVAN.Notifications.NotificationCompleted();
            completed.AddPersistentListener(_ => noteGlow.SetIndicatorState(false));
            Inspector.Set(note, "_onNotificationCompleted", completed);

            // Mail: the mail panel, closed by its button; a panel shows while there is unread mail.
            var mail = ModalPanel<MailModalPanel>(ui, "MailPanel");
            Inspector.Set(mail, "_contentTitle", Child(mail.gameObject, "Title").AddComponent<TMPro.TextMeshProUGUI>());
            Inspector.Set(mail, "_contextualImage", Child(mail.gameObject, "Image").AddComponent<Image>());
            Inspector.Set(mail, "_contextualText", Child(mail.gameObject, "Text").AddComponent<TMPro.TextMeshProUGUI>());
            Button(mail.gameObject, "CloseMailButton", mail.CloseMail);
            var unreadMail = Panel<GamePropertyPanel>(ui, "UnreadMailPanel");
            Inspector.Set(unreadMail, "_gameProperty", "HasUnreadMail");

            // The player's inventory: a panel with a carousel of three items, paged by its buttons, and the cash.
            var inventory = Panel<BasicMenuPanel>(ui, "InventoryPanel");
            Inspector.Set(inventory, "_startDisabledMenu", true);
            Button(ui, "InventoryButton", inventory.ToggleEnabled);
            var carousel = inventory.gameObject.AddComponent<ItemTripleInventoryDisplay>();
            Inspector.Set(carousel, "InventoryName", "PlayerInventory");
            carousel.PreviousItem = Child(inventory.gameObject, "PreviousItem").AddComponent<ItemDisplay>();
            carousel.MiddleItem = Child(inventory.gameObject, "MiddleItem").AddComponent<ItemDisplay>();
            carousel.NextItem = Child(inventory.gameObject, "NextItem").AddComponent<ItemDisplay>();
            Inspector.Set(carousel, "_previousButton", Button(inventory.gameObject, "PreviousItemButton", carousel.Previous));
            Inspector.Set(carousel, "_nextButton", Button(inventory.gameObject, "NextItemButton", carousel.Next));
            var cash = Child(inventory.gameObject, "Cash").AddComponent<DisplayProperty>();
            Inspector.Set(cash, "_buttonStatePropertyName", "Cash");
            cash.textField = Child(cash.gameObject, "Text").AddComponent<TMPro.TextMeshProUGUI>();

            // A sign that the child is hungry, up while its stomach is less than a third full.
            var hungry = Panel<ConditionalPanel>(ui, "HungryPanel");
            Inspector.Set(hungry, "_propertyName", "StomachFull");
            Inspector.Set(hungry, "_condition", ConditionalOperator.LessThan);
            Inspector.Set(hungry, "_is", new GamePropertyConditionalValue { Type = PropertyType.Decimal, FloatVar = 0.3f });

            // The diary (photos and drawings the player has) and the history book; both glow while there is an
            // unread page and clear it when opened.
            Book(ui, "Diary", Child(ui, "DiaryPages").AddComponent<DiaryPageLoader>());
            Book(ui, "History", Child(ui, "HistoryPages").AddComponent<HistoricalPageLoader>());
        }

        static T ModalPanel<T>(GameObject parent, string name) where T : AbstractNamedPanel
        {
            // Modal panels stay active while hidden, so they go on taking notifications from their queue.
            var panel = Panel<T>(parent, name);
            Inspector.Set(panel, "_transitionType", UIBehaviourType.Hide);
            return panel;
        }

        static NoteIcon NoteIcon(GameObject button, string name, bool activeAtStart)
        {
            var icon = Child(button, name + "Icon").AddComponent<NoteIcon>();
            icon.gameObject.AddComponent<CanvasGroup>();
            Inspector.Set(icon, "_name", name);
            Inspector.Set(icon, "_icon", icon.gameObject.AddComponent<Image>());
            Inspector.Set(icon, "_activeAtStart", activeAtStart);
            return icon;
        }

        static void Book(GameObject parent, string name, BookPageLoader loader)
        {
            var book = Button<Book>(parent, name + "Button");
            Inspector.Set(book, "_unreadProperty", "Game/HasUnreadDiary");
            Inspector.Set(book, "_PageLoader", loader);
            var spawner = Child(loader.gameObject, "PageSpawner").AddComponent<BookPageSpawner>();
            spawner.gameObject.AddComponent<RectTransform>();
            var turner = Child(loader.gameObject, "PageTurner").AddComponent<BookPageTurner>();
            Inspector.Set(turner, "_book", book);
            turner.RightNext = Child(turner.gameObject, "RightNext").AddComponent<Image>();
            Inspector.Set(book, "_pageTurner", turner);
            Inspector.Set(loader, "_bookPageSpawner", spawner);
            Inspector.Set(loader, "_bookPageTurner", turner);
            Button(loader.gameObject, name + "NextPageButton", book.LoadNextPage);
            Button(loader.gameObject, name + "PreviousPageButton", book.LoadPreviousPage);
            // The open book: shown when the book opens (before its first page loads), put away by its button.
            Button(loader.gameObject, "Close" + name + "Button", () => loader.gameObject.SetActive(false));
            loader.gameObject.SetActive(false);
            book.OnBookOpened.AddPersistentListener(() => loader.gameObject.SetActive(true));

            var indicator = book.gameObject.AddComponent<PropertyIndicator>();
            Inspector.Set(indicator, "_propertyName", "Game/HasUnreadDiary");
            Inspector.Set(indicator, "_indicatorSettings", ScriptableObject.CreateInstance<IndicatorSettings>());
            indicator.Glow = Child(book.gameObject, "Glow");
        }

        /// <summary>A book page: the page populater with its title, text and image fields.</summary>
        static GameObject PagePrefab(string name)
        {
            var page = Inactive(name);
            page.AddComponent<RectTransform>();
            var populater = page.AddComponent<BookPagePopulater>();
            foreach (var field in new[] { "_titleField1", "_titleField2", "_textField1", "_textField2" })
                Inspector.Set(populater, field, Child(page, field.TrimStart('_')).AddComponent<TMPro.TextMeshProUGUI>());
            foreach (var field in new[] { "_background", "_imageContainer1", "_imageContainer2", "_imageContainer3", "_imageContainer4" })
                Inspector.Set(populater, field, Child(page, field.TrimStart('_')).AddComponent<Image>());
            return page;
        }

        /// <summary>A document's close-up: its title, body and picture.</summary>
        static GameObject CloseUpPrefab(string name)
        {
            var closeUp = Inactive(name);
            var info = closeUp.AddComponent<WorkroomCloseupInfo>();
            info.TitleText = Child(closeUp, "Title").AddComponent<TMPro.TextMeshProUGUI>();
            info.BodyText = Child(closeUp, "Body").AddComponent<TMPro.TextMeshProUGUI>();
            info.DisplayImage = Child(closeUp, "Image").AddComponent<Image>();
            return closeUp;
        }

        // ---- Locations/WorkRoom: documents to answer, letters, the lock box ----

        void BuildWorkRoom(Scene scene)
        {
            var workRoom = Room("WorkRoom");
            var room = workRoom.gameObject;

            // The pile of documents, one at a time: the shown one can be read up close, answered line by line and sent.
            var documents = Child(room, "Documents");
            var pile = documents.AddComponent<ItemSingleInventoryDisplay>();
            Inspector.Set(pile, "InventoryName", "DocumentsInventory");
            Inspector.Set(pile, "ItemType", ItemType.Document);
            var document = Child(documents, "Document").AddComponent<ItemDisplay>();
            Inspector.Set(pile, "_itemDisplayList", new List<ItemDisplay> { document });
            Inspector.Set(pile, "_previousButton", Button(documents, "PreviousDocumentButton", pile.Previous));
            Inspector.Set(pile, "_nextButton", Button(documents, "NextDocumentButton", pile.Next));
            workRoom.OnEnabled.AddPersistentListener(pile.ExternalOnEnable);
            workRoom.OnDisabled.AddPersistentListener(pile.ExternalOnDisable);
            var count = documents.AddComponent<DisplayInventoryCount>();
            count.InventoryName = "DocumentsInventory";
            count.textCount = Child(documents, "DocumentCount").AddComponent<TMPro.TextMeshProUGUI>();

            var closeUp = Child(room, "CloseUp");
            closeUp.AddComponent<RectTransform>();
            var spawner = closeUp.AddComponent<WorkroomCloseupSpawner>();
            var writing = Child(closeUp, "Response").AddComponent<WriteLines>();
            writing.TextField = writing.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
            document.OnItemUpdated.AddPersistentListener(spawner.UpdateActiveGameitem);
            document.OnItemUpdated.AddPersistentListener(writing.UpdateGameItem);
            Button(documents, "DocumentButton", spawner.SpawnDocument);
            // Writing the answer is the day's "WriteLetter" activity: it starts with the answer and ends when it is sent.
            spawner.ActionRespondButton = Button(closeUp, "RespondButton", writing.SetupLines).gameObject;
            spawner.ActionRespondButton.GetComponent<Button>().onClick.AddPersistentListener(WriteLetter(closeUp, "Start Activity").Run);
            spawner.ActionRespondButtonText = Child(spawner.ActionRespondButton, "Text").AddComponent<TMPro.TextMeshProUGUI>();
            spawner.ActionCloseButton = Button(closeUp, "CloseDocumentButton", spawner.DespawnDocument).gameObject;
            spawner.ActionCloseButtonText = Child(spawner.ActionCloseButton, "Text").AddComponent<TMPro.TextMeshProUGUI>();
            // The pen is out only while the letter is being written.
            var pen = Panel<ActivityPanel>(closeUp, "WritingPanel");
            pen.Activity = "WriteLetter";
            pen.HideOnOtherStartedActivity = pen.ShowOnlyIfStarted = true;
            Button(pen.gameObject, "WriteButton", writing.WriteLine);
            var sendButton = Button(closeUp, "SendButton", writing.SendLetter);
            sendButton.onClick.AddPersistentListener(WriteLetter(closeUp, "Stop Activity").Run);
            sendButton.onClick.AddPersistentListener(spawner.DespawnDocument);
            var send = sendButton.gameObject;
            send.SetActive(false);
            writing.FinishedWriting.AddPersistentListener(() => send.SetActive(true));

            // The letters (documents) and the lock box (archived letters), each opened by its button.
            var letterHandler = WorkRoomView<LetterHandler>(room, "Letters", "Letter");
            letterHandler.title = Child(letterHandler.gameObject, "Title").AddComponent<Text>();
            letterHandler.body = Child(letterHandler.gameObject, "Body").AddComponent<Text>();
            letterHandler.actionButton = Button(letterHandler.gameObject, "ArchiveButton", letterHandler.ArchiveLetter).gameObject;
            letterHandler.actionButton.AddComponent<Image>();
            var lockBoxHandler = WorkRoomView<LockBoxHandler>(room, "LockBox", "LockBox");
            lockBoxHandler.title = Child(lockBoxHandler.gameObject, "Title").AddComponent<Text>();
            lockBoxHandler.body = Child(lockBoxHandler.gameObject, "Body").AddComponent<Text>();

            // The photos, four at a time; a click on one shows it up close.
            var picturesHandler = WorkRoomView<PicturesHandler>(room, "Pictures", "Pictures");
            var photos = picturesHandler.gameObject;
            picturesHandler.pictureCloseUp = Child(photos, "PictureCloseUp").AddComponent<Image>();
            picturesHandler.pictures = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                var picture = Child(photos, "Picture" + i).AddComponent<Image>();
                Button(picture.gameObject, "Picture" + i + "Button", () => picturesHandler.SetCloseUpImage(picture));
                picturesHandler.pictures[i] = picture.gameObject;
            }
            // Flowers the player has stand in a vase on the desk.
            var flowers = Panel<ConditionalItemPanel>(room, "Flowers");
            Inspector.Set(flowers, "_item", "Flowers");
            Inspector.Set(flowers, "_inventoryName", "PlayerInventory");
            Inspector.Set(flowers, "_conditionBools", new List<string>());
            Inspector.Set(flowers, "_image", flowers.gameObject.AddComponent<Image>());
            BuildCraftTable(room);
            Open(workRoom);
        }

        static ActivityCommand WriteLetter(GameObject parent, string command)
        {
            var activity = Child(parent, command.Replace(" ", "") + "Command").AddComponent<ActivityCommand>();
            Inspector.Set(activity, "activityType", "WriteLetter");
            Inspector.Set(activity, "_runCommand", command);
            return activity;
        }

        /// <summary>
        /// A view of the work room (the letters, the lock box, the photos): opened by its button, paged with its left
        /// and right buttons and put away with its close button.
        /// </summary>
        static T WorkRoomView<T>(GameObject room, string name, string pager) where T : WorkRoomHandler
        {
            var view = Child(room, name);
            view.SetActive(false);
            var handler = view.AddComponent<T>();
            handler.leftButton = Button(view, pager + "LeftButton", handler.LeftShift).gameObject;
            handler.rightButton = Button(view, pager + "RightButton", handler.RightShift).gameObject;
            handler.closeButton = Button(view, "Close" + name + "Button", () => view.SetActive(false)).gameObject;
            Button(room, name + "Button", () => view.SetActive(true));
            return handler;
        }
    }
}
