using System.Collections.Generic;
using Newtonsoft.Json;
using PRIBEVAN;
using PRIBEVAN.Events;
using Lantaro.MyChild.Model;
using Model;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// Event that moves game time to a specific major and minor period.
    /// </summary>
    public class TimeEvent : ObserveableGameEvent<ITimeEvent>, ITimeEvent
    {
        // --------------------------------------------------------------------------
        // Properties
        // --------------------------------------------------------------------------

        //Major time period in which this event will be fired.
        [JsonProperty("MajorPeriod", Order = 1)]
        public PRIBEVAN.GameTime.TimeOfDayPeriod MajorPeriod { get; set; }

        //Minor time period in which this event will be fired.
        [JsonProperty("MinorPeriod")]
        public int MinorPeriod { get; set; }

        //--------------------------------------------------------------------------
        //Methods - Public
        //--------------------------------------------------------------------------

        //Checks that the given major period exists and the minor period lies within it.
        public override bool CanInvoke()
        {
            // The value -1 marks that no matching major period was found.
            int numAvailableMinor = -1;
            List<IMajorTimePeriod> majorPeriods = GameRules<MyChildRules>.Get<IMajorTimePeriod>();
            foreach (IMajorTimePeriod majorPeriod in majorPeriods)
            {
                // If several entries share this major period, the last one wins.
                if (majorPeriod.MajorPeriod == MajorPeriod)
                {
                    numAvailableMinor = majorPeriod.NumMinorPeriods;
                }
            }
            if (numAvailableMinor == -1)
            {
                Log.Error("Events", "TimeEvent was unable to invoke, due to no Major Time Periods of value " + this.MajorPeriod + " existing");
                return false;
            }

            // The minor period must lie between 0 and the period's minor count.
            if (MinorPeriod < 0 || MinorPeriod > numAvailableMinor)
            {
                Log.Error("Events", "TimeEvent '" + this.MinorPeriod + "' is outside the bounds of minor periods available for period " + this.MajorPeriod);
                return false;
            }
            return true;

        }

        //This allows for the time to be changed outside of the GameTimeService
        protected override bool InvokeInternal()
        {
            // After changing the period, the shared labels for the previous activity cost are
            // cleared.
            GameTimeService.Instance.UpdatePeriod(MajorPeriod, MinorPeriod, true);
            ActivityService.Instance.SetPreviousCostActivitySharedLabelsToNull();
            return true;
        }

    }
}
