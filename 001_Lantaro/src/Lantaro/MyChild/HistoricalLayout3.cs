/*
 * A history page with a left picture and a right title and text; the title and text are offered
 * for localising with 15 and 120, and the picture is not. In code, values come in through Create
 * because the setters are private, and JsonProperty lets deserialisation fill them too.
 */
using DialogueModel.TextFiles;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    public class HistoricalLayout3 : HistoricalBook
    {
        [JsonProperty]
        public string LeftPicture { get; private set; }

        [JsonProperty]
        public string RightTitle { get; private set; }

        [JsonProperty]
        public string RightText { get; private set; }

        public override int Priority { get { return 2; } }

        public override int CompareTo(PageRule other)
        {
            // All the layouts share Priority 2, so this returns 0 against any of them.
            return Priority.CompareTo(other.Priority);
        }

        public override List<LocaliseableText> GetTextsForLocalising()
        {
            return new List<LocaliseableText>()
            {
                LocaliseableText.Create("RightTitle", Name, RightTitle, 15),
                LocaliseableText.Create("RightText", Name, RightText, 120),
            };
        }

        public static HistoricalLayout3 Create(string leftPicture, string rightTitle, string rightText)
        {
            return new HistoricalLayout3()
            {
                LeftPicture = leftPicture,
                RightTitle = rightTitle,
                RightText = rightText
            };
        }
    }
}
