/*
 * A history page with top and middle pictures, a middle title and a bottom text.
 * GetTextsForLocalising lists the title and the text under their field names and the page Name.
 * The keys are literal strings, so renaming a property leaves its key unchanged; the pictures are
 * not localised.
 */
using DialogueModel.TextFiles;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    public class HistoricalLayout2 : HistoricalBook
    {
        [JsonProperty]
        public string TopPicture { get; private set; }

        [JsonProperty]
        public string MiddlePicture { get; private set; }

        [JsonProperty]
        public string MiddleTitle { get; private set; }

        [JsonProperty]
        public string BottomText { get; private set; }

        public override int Priority { get { return 2; } }

        public override int CompareTo(PageRule other)
        {
            // Sorting uses Priority alone, so two layout pages compare as equal.
            return Priority.CompareTo(other.Priority);
        }

        public override List<LocaliseableText> GetTextsForLocalising()
        {
            return new List<LocaliseableText>()
            {
                LocaliseableText.Create("MiddleTitle", Name, MiddleTitle, 15),
                LocaliseableText.Create("BottomText", Name, BottomText, 120),
            };
        }

        /// <summary>
        /// The arguments map one to one onto the properties, in the order given.
        /// </summary>
        public static HistoricalLayout2 Create(string topPicture, string middlePicture, string middleTitle, string bottomText)
        {
            return new HistoricalLayout2()
            {
                TopPicture = topPicture,
                MiddlePicture = middlePicture,
                MiddleTitle = middleTitle,
                BottomText = bottomText
            };
        }
    }
}
