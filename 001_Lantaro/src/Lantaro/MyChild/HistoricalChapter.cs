/*
 * A chapter heading page holding one title, which it offers for localising under the page Name
 * with the number 20.
 */
using DialogueModel.TextFiles;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    public class HistoricalChapter : HistoricalBook
    {
        [JsonProperty]
        public string ChapterTitle { get; private set; }

        public override int Priority { get { return 1; } }

        public override int CompareTo(PageRule other)
        {
            // With Priority 1, this page sorts ahead of the Priority 2 layout and diary pages
            // whenever it is the one doing the comparing.
            return Priority.CompareTo(other.Priority);
        }

        public override List<LocaliseableText> GetTextsForLocalising()
        {
            return new List<LocaliseableText>()
            {
                LocaliseableText.Create("ChapterTitle", Name, ChapterTitle, 20)
            };
        }

        public static HistoricalChapter Create(string chapterTitle)
        {
            return new HistoricalChapter()
            {
                ChapterTitle = chapterTitle
            };
        }
    }
}
