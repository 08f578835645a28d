/*
 * The plainest history page: one title and one text, both offered for localising under their field
 * names and the page Name, with 15 for the title and 120 for the text. It has no pictures and
 * sorts by Priority alone.
 */
using DialogueModel.TextFiles;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    public class HistoricalLayout5 : HistoricalBook
    {
        [JsonProperty]
        public string Title { get; private set; }

        [JsonProperty]
        public string Text { get; private set; }

        public override int Priority { get { return 2; } }

        public override int CompareTo(PageRule other)
        {
            return Priority.CompareTo(other.Priority);
        }

        public override List<LocaliseableText> GetTextsForLocalising()
        {
            return new List<LocaliseableText>()
            {
                LocaliseableText.Create("Title", Name, Title, 15),
                LocaliseableText.Create("Text", Name, Text, 120),
            };
        }

        public static HistoricalLayout5 Create(string title, string text)
        {
            return new HistoricalLayout5()
            {
                Title = title,
                Text = text
            };
        }
    }
}
