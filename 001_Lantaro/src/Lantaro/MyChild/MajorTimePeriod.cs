/*
 * Rule type holding a major time-of-day period, the period after it, a count of minor periods and
 * an AutomaticRun flag, all with private setters.
 */
using PRIBEVAN;
using PRIBEVAN.GameTime;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class MajorTimePeriod : AbstractRule, IMajorTimePeriod
    {
        public int NumMinorPeriods { get; private set; }


        public TimeOfDayPeriod MajorPeriod { get; private set; }
        public TimeOfDayPeriod NextTimePeriod { get; private set; }

        public bool AutomaticRun { get; private set; }
    }
}
