/*
 * A history page with a top picture and a bottom-right picture, plus a left title and a left text.
 * Only the title and the text go out for localising, keyed by field name and page Name; the
 * picture names are left as they are.
 */
using DialogueModel.TextFiles;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    public class HistoricalLayout1 : HistoricalBook
    {
        [JsonProperty]
        public string TopPicture { get; private set; }

        /// <summary>
        /// This property is filled from the bottomRightPicture argument of Create.
        /// </summary>
        [JsonProperty]
        public string BottomRigthPicture { get; private set; }

        [JsonProperty]
        public string LeftTitle { get; private set; }

        [JsonProperty]
        public string LeftText { get; private set; }

        public override int Priority { get { return 2; } }

        public override int CompareTo(PageRule other)
        {
            return Priority.CompareTo(other.Priority);
        }

        public override List<LocaliseableText> GetTextsForLocalising()
        {
            // Titles get 15 and body text gets 120 here, the same pairing the other layout pages
            // use.
            return new List<LocaliseableText>()
            {
                LocaliseableText.Create("LeftTitle", Name, LeftTitle, 15),
                LocaliseableText.Create("LeftText", Name, LeftText, 120),
            };
        }

        public static HistoricalLayout1 Create(string topPicture, string bottomRightPicture, string leftTitle, string leftText)
        {
            return new HistoricalLayout1()
            {
                TopPicture = topPicture,
                BottomRigthPicture = bottomRightPicture,
                LeftTitle = leftTitle,
                LeftText = leftText
            };
        }
    }
}
