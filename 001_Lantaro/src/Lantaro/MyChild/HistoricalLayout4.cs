/*
 * A history page with two pictures in opposite corners and two title-and-text blocks, one top-left
 * and one bottom-right. GetTextsForLocalising returns the four texts in layout order, each keyed
 * by its field name and the page Name, with 15 for titles and 120 for body texts; the two pictures
 * are left out. Sorting uses Priority alone.
 */
using DialogueModel.TextFiles;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    public class HistoricalLayout4 : HistoricalBook
    {
        [JsonProperty]
        public string TopRightPicture { get; private set; }

        [JsonProperty]
        public string BottomLeftPicture { get; private set; }

        [JsonProperty]
        public string TopLeftTitle { get; private set; }

        [JsonProperty]
        public string TopLeftText { get; private set; }

        [JsonProperty]
        public string BottomRightTitle { get; private set; }

        [JsonProperty]
        public string BottomRightText { get; private set; }

        public override int Priority { get { return 2; } }

        public override int CompareTo(PageRule other)
        {
            return Priority.CompareTo(other.Priority);
        }

        public override List<LocaliseableText> GetTextsForLocalising()
        {
            return new List<LocaliseableText>()
            {
                LocaliseableText.Create("TopLeftTitle", Name, TopLeftTitle, 15),
                LocaliseableText.Create("TopLeftText", Name, TopLeftText, 120),
                LocaliseableText.Create("BottomRightTitle", Name, BottomRightTitle, 15),
                LocaliseableText.Create("BottomRightText", Name, BottomRightText, 120),
            };
        }

        /// <summary>
        /// The six strings map by position onto the properties: the two picture arguments come
        /// first, then each block's title before its text, so swapping arguments silently swaps
        /// content.
        /// </summary>
        public static HistoricalLayout4 Create(string topRightPicture, string bottomLeftPicture, string topLeftTitle, string topLeftText, string bottomRightTitle, string bottomRightText)
        {
            return new HistoricalLayout4()
            {
                TopRightPicture = topRightPicture,
                BottomLeftPicture = bottomLeftPicture,
                TopLeftTitle = topLeftTitle,
                TopLeftText = topLeftText,
                BottomRightTitle = bottomRightTitle,
                BottomRightText = bottomRightText
            };
        }
    }
}
