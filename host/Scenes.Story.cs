/*
 * Builds the story and purchase interface in code rather than from a saved scene. Each part gets a
 * new child object, its components are added, and their private fields are filled by name through
 * Inspector.Set so they are set as the inspector would set them. BuildStory assembles the chapter
 * summary from a statistics panel, two feedback panels and a text-input panel. BuildChapterInfo
 * decorates chapter buttons that already exist. BuildPurchase adds the buy and restore controls
 * and the two paywall panels, both flagged to start hidden.
 */
using Lantaro.MyChild;
using PRIBEVAN;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace LantaroHost
{
    /// <summary>
    /// The story and meta parts: in "Main" the chapter summary shown at a chapter's end (its statistics
    /// with the chapter's three choices, and the feedback forms); in the first scene the chapter menu's
    /// title and calendar date on each chapter button, and the full-game purchase (buy, restore, the
    /// failure and success panels).
    /// </summary>
    public sealed partial class Scenes
    {
        void BuildStory(GameObject root)
        {
            var summary = Panel<ChapterSummaryPanel>(root, "ChapterSummaryPanel");
            // Flags the summary to start hidden.
            Inspector.Set(summary, "_startDisabled", true);
            var stats = SubPanel<StatisticsPanel>(summary.gameObject, "StatisticsPanel");
            foreach (var field in new[] { "_greenStat", "_redStat", "_yellowStat" })
                Inspector.Set(stats, field, Child(stats.gameObject, field.Substring(1)).AddComponent<TextMeshProUGUI>());
            Inspector.Set(stats, "_button", Child(stats.gameObject, "StatsContinueButton").AddComponent<Button>());
            var grid = Child(stats.gameObject, "Choices");
            Inspector.Set(stats, "_gridObject", grid.transform);
            // The three choices are not assigned to any field of the statistics panel; they are
            // reachable only as children of the grid set as _gridObject.
            for (int i = 0; i < 3; i++)
            {
                var choice = Child(grid, "Choice" + i).AddComponent<UserChoice>();
                Inspector.Set(choice, "_slider", Child(choice.gameObject, "Slider").AddComponent<Slider>());
                Inspector.Set(choice, "_question", Child(choice.gameObject, "Question").AddComponent<TextMeshProUGUI>());
            }
            Inspector.Set(summary, "_stats", stats);
            foreach (var name in new[] { "_feedback1", "_feedback2" })
            {
                // Substring(9) keeps only the digit, so "_feedback1" is built as "FeedbackPanel1"
                // and stored in the summary's _feedback1 field.
                var feedback = SubPanel<FeedbackPanel>(summary.gameObject, "FeedbackPanel" + name.Substring(9));
                Inspector.Set(feedback, "_button", Child(feedback.gameObject, "Button").AddComponent<Button>());
                Inspector.Set(feedback, "_gridObject", Child(feedback.gameObject, "Questions").transform);
                Inspector.Set(summary, name, feedback);
            }
            var input = SubPanel<UserInputFeedbackPanel>(summary.gameObject, "UserInputFeedbackPanel");
            Inspector.Set(input, "_inputField", Child(input.gameObject, "Input").AddComponent<InputField>());
            Inspector.Set(input, "_button", Child(input.gameObject, "Button").AddComponent<Button>());
            Inspector.Set(summary, "_userInputFeedbackPanel", input);
        }

        /// <summary>
        /// Unlike Panel, this sets no _name and stores the added CanvasGroup in the panel's
        /// _canvasGroup field, so T must be an AbstractPanel.
        /// </summary>
        static T SubPanel<T>(GameObject parent, string name) where T : AbstractPanel
        {
            var go = Child(parent, name);
            var group = go.AddComponent<CanvasGroup>();
            var panel = go.AddComponent<T>();
            Inspector.Set(panel, "_canvasGroup", group);
            return panel;
        }

        /// <summary>The chapter buttons show the chapter's title and its first day on a calendar leaf.</summary>
        static void BuildChapterInfo(GameObject chapterMenu)
        {
            foreach (var chapter in Chapters)
            {
                // Find matches only direct children of the menu, so a "<Chapter>Button" object
                // must already exist there; if none exists, Find returns null and the .gameObject
                // access throws.
                var button = chapterMenu.transform.Find(chapter + "Button").gameObject;
                var info = button.AddComponent<ChapterMenuInfo>();
                Inspector.Set(info, "_chapterName", chapter);
                Inspector.Set(info, "_buttonText", Child(button, "Title").AddComponent<TextMeshProUGUI>());
                Inspector.Set(info, "_calendarMonthText", Child(button, "Month").AddComponent<TextMeshProUGUI>());
                Inspector.Set(info, "_calendarDateText", Child(button, "Date").AddComponent<TextMeshProUGUI>());
            }
        }

        /// <summary>The full game: buy and restore on the start menu, and the panels the purchase service opens.</summary>
        static void BuildPurchase(GameObject canvas, GameObject startButtons)
        {
            var buy = Child(startButtons, "BuyFullGameButton").AddComponent<PurchaseObject>();
            buy.title = Child(buy.gameObject, "Title").AddComponent<Text>();
            buy.description = Child(buy.gameObject, "Description").AddComponent<Text>();
            buy.price = Child(buy.gameObject, "Price").AddComponent<Text>();
            var button = buy.gameObject.AddComponent<Button>();
            // GetData is added before PurchaseStuff, so a click asks for the product data and then
            // starts the purchase.
            button.onClick.AddPersistentListener(buy.GetData);
            button.onClick.AddPersistentListener(buy.PurchaseStuff);
            // The restore component sits on the button container itself, not on the restore button
            // it wires.
            Button(startButtons, "RestorePurchasesButton", startButtons.AddComponent<RestorePurchases>().TryRestorePurchase);

            var failure = Panel<BasicMenuPanel>(canvas, "PaywallFailurePurchase");
            // The failure listener is attached to the reason text's object, not to the panel.
            Child(failure.gameObject, "FailureReason").AddComponent<TextMeshProUGUI>().gameObject.AddComponent<PurchaseFailureListener>();
            Button(failure.gameObject, "CloseFailureButton", () => failure.SetEnabled(false));
            Inspector.Set(failure, "_startDisabled", true);
            var success = Panel<BasicMenuPanel>(canvas, "PaywallSuccessfullPurchase");
            Inspector.Set(success, "_startDisabled", true);
        }
    }
}
