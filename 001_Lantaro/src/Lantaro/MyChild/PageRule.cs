/*
 * Defines the diary's page rules. An abstract PageRule carries name, background, index and
 * priority. DiaryBook adds a chapter number and a visibility test, and DiaryChapter and
 * DiarySummary each carry one localisable text. Static helpers fill shared fields and check game
 * item names against MyChildRules, logging and returning an empty string on any problem. Pages
 * compare by Priority alone, so chapters (1) sort before summaries (3), and pages of the same kind
 * compare equal whatever their Index.
 */
using DialogueModel.TextFiles;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    [DataModel(1)]
    public abstract class PageRule : AbstractRule, IPriority, IComparable<PageRule>, ILocaliseable
    {
        public abstract int Priority { get; }
        [JsonProperty] public string Background { get; protected set; }
        [JsonProperty] public int Index { get; protected set; }
        
        /// <summary>
        /// The shown Create methods set only their own text, so this method and FillOutDiaryFields
        /// supply Name, Background, Index and Chapter.
        /// </summary>
        public static void FillOutPageFields(string name, string background, int index, ref PageRule pageRule)
        {
            pageRule.Name = name;
            pageRule.Background = background;
            pageRule.Index = index;

        }

        public abstract int CompareTo(PageRule other);

        /// <summary>
        /// Base pages have nothing to localise and return a new empty list on each call.
        /// </summary>
        public virtual List<DialogueModel.TextFiles.LocaliseableText> GetTextsForLocalising()
        {
            var returnTexts = new List<DialogueModel.TextFiles.LocaliseableText>();
            return returnTexts;
        }
        
        /// <summary>
        /// Returns the name unchanged only when it is non-empty, names an existing GameItem, and
        /// that item's type is in validTypes. Otherwise it logs and returns an empty string. The
        /// closest-match hint is drawn only from items of a valid type.
        /// </summary>
        public static string GetValidatedGameItemName(PageRule rule, string gameitemName, List<ItemType> validTypes)
        {
            if (string.IsNullOrEmpty(gameitemName))
            {
                Log.Error("Diary", rule.GetType().Name + " " + rule.Name + " has blank item provided");
                return string.Empty;
            }

            var closestMatch = GameRules<MyChildRules>.Get<GameItem>().Where(t => validTypes.Contains(t.ItemType)).Select(t => t.Name).
                ToArray();

            if (!GameRules<MyChildRules>.Contains<GameItem>(gameitemName))
            {
                Log.Error("Diary", rule.GetType().Name + " " + rule.Name + " can't find item " + gameitemName + ". Closes match is " + RuleUtil.FindClosestMatch(gameitemName, closestMatch)); 
                return string.Empty;
            }

            var item = GameRules<MyChildRules>.Get<GameItem>(gameitemName);
            if (!validTypes.Contains(item.ItemType))
            {
                // For validTypes of Drawing and FindableDrawing, the expected list reads
                // "Drawing|FindableDrawing"; TrimEnd drops the separator the Aggregate leaves at
                // the end.
                Log.Error("Diary", rule.GetType().Name + " " + rule.Name + " invalid item " + gameitemName + " of type " + item.ItemType + ". Was expecting " + validTypes.Aggregate(string.Empty, (s, type) => s + type + "|").TrimEnd('|'));
                return string.Empty; 
            }
            return gameitemName;
        }

        /// <summary>
        /// Chooses the image by item type: the colour image for Drawing and the up-close image for
        /// FindableDrawing. A failed cast, or any other type, logs and yields an empty string.
        /// </summary>
        public static string GetResourcesFromDrawing(GameItem gameItem)
        {
            if (gameItem.ItemType == ItemType.Drawing)
            {
                var drawingItem = gameItem as DrawingItem;
                if (drawingItem == null)
                {
                    Log.Error("Diary", "Problem casting item " + gameItem.Name + " of type " + gameItem.ItemType + " to DrawingItem");
                    return string.Empty;
                }
                return drawingItem.GetColorImageResource();
            }
            if (gameItem.ItemType == ItemType.FindableDrawing)
            {
                var drawingItem = gameItem as FindableDrawingItem;
                if (drawingItem == null)
                {
                    Log.Error("Diary", "Problem casting item " + gameItem.Name + " of type " + gameItem.ItemType + " to FindableDrawingItem");
                    return string.Empty;
                }
                return drawingItem.GetUpCloseImageResource();
            }
            Log.Error("PageRule", "Was expecting to get drawing image from item " + gameItem.Name + " but was unable to cast it");
            return string.Empty;
        }
    }

    public abstract class DiaryBook : PageRule
    {
        [JsonProperty] public int Chapter { get; protected set; }
        
        public static void FillOutDiaryFields(int chapter, ref DiaryBook diaryBook)
        {
            diaryBook.Chapter = chapter;
        }

        public abstract bool ShouldBeShown();

        protected bool HasGameItemInInventory(string gameItemName, string inventoryName = "PlayerInventory")
        {
            // An unknown inventory name logs and returns false. When no name is given,
            // "PlayerInventory" is checked.
            if (!GameRules<MyChildRules>.Contains<GameInventory>(inventoryName))
            {
                Log.Error("Invalid inventory name \"" + inventoryName + "\" when checking if inventory contains gameitem");
                return false;
            }
            var gameItemInventory = GameRules<MyChildRules>.Get<GameInventory>(inventoryName);
            return gameItemInventory.HaveItem(gameItemName);
        }
    }

    public class DiaryChapter : DiaryBook
    {
        public override int Priority => 1;

        public override int CompareTo(PageRule other)
        {
            // Compares Priority only, ignoring Index and Chapter. For a chapter against a summary,
            // 1.CompareTo(3) is negative, so the chapter orders first.
            return Priority.CompareTo(other.Priority);
        }

        public override List<LocaliseableText> GetTextsForLocalising()
        {
            // The text is registered under the "ChapterText" key together with this rule's Name.
            return new List<LocaliseableText>()
            {
                LocaliseableText.Create("ChapterText", Name, ChapterText, 70)
            };
        }

        [JsonProperty] public string ChapterText { get; private set; }


        public static DiaryChapter Create(string chapterText)
        {
            return new DiaryChapter
            {
                ChapterText = chapterText
            };
        }

        public override bool ShouldBeShown()
        {
            // Chapter pages are shown with no inventory or other check.
            return true;
        }
    }

    public class DiarySummary : DiaryBook
    {
        public override int Priority => 3;

        public override int CompareTo(PageRule other)
        {
            // Uses the same Priority-only ordering as DiaryChapter, so a summary's 3 places it
            // after chapters.
            return Priority.CompareTo(other.Priority);
        }

        public override List<LocaliseableText> GetTextsForLocalising()
        {
            return GeTextsForLocalising();
        }

        /// <summary>
        /// Returns the summary text for localising; GetTextsForLocalising forwards here.
        /// </summary>
        public List<LocaliseableText> GeTextsForLocalising()
        {
            return new List<LocaliseableText>()
            {
                LocaliseableText.Create("SummaryText", Name, SummaryText, 120)
            };
        }

        [JsonProperty] public string SummaryText { get; private set; }


        public static DiarySummary Create(string summaryText)
        {
            return new DiarySummary
            {
                SummaryText = summaryText
            };
        }

        public override bool ShouldBeShown()
        {
            return true;
        }
    }
}
