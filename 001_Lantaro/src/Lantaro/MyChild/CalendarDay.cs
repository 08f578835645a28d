/*
 * Holds a day, month and text for a calendar entry rule; initialisation replaces a null or empty
 * Text with an empty string so it is not null afterwards.
 */
using PRIBEVAN.Storage;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{    
    public class CalendarDay : AbstractRule, ICalendarDay
    {
        public int Day { get; set; }
        public int Month { get; set; }
        public string Text { get; set; }

        protected override void OnInitialise()
        {
            base.OnInitialise();

            if (string.IsNullOrEmpty(Text))
            {
                Text = string.Empty;
            }
        }
    }
}
