/*
 * Moves the game calendar by a signed number of days, read from JSON as DayValueIncrementer.
 */
using Newtonsoft.Json;
using PRIBEVAN;
using PRIBEVAN.Events;
using Lantaro.MyChild.Model;
using Model;
using UnityEngine;
namespace Lantaro.MyChild.Model
{
    public class DayEvent : GameEvent, IDayEvent
    {
        [JsonProperty("DayValueIncrementer", Order = 1)]
        public int DayIncrementer { get; set; }
        public override bool CanInvoke()
        {
            // A zero step is refused with an error, so invoking always changes the date.
            if (this.DayIncrementer == 0)
            {
                Log.Error("Events", "TimeEvent '" + this.DayIncrementer + "' is zero and won't modify day");
                return false;
            }
            return true;
        }
        protected override bool InvokeInternal()
        {
            // The target is the current day plus the step; day 10 with a step of 3 gives 13, and
            // with -3 gives 7.
            int calendarRuleDayCounts = GameTimeService.Instance.Day + DayIncrementer;
            GameTimeService.Instance.UpdateDate(calendarRuleDayCounts);
            Log.Error("Day Event Fired - Changing day to: " + calendarRuleDayCounts, this.InvokingBehaviour);
            return true;
        }
    }
}
