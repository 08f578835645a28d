/*
 * Holds the start settings for one game day: the starting time-of-day period and minor step, the
 * overtime flag, startup events, setup macros and mandatory activities per period. Instances are
 * built by Create or loaded through XML serialisation. The lifecycle hooks replace null
 * collections with empty ones and raise a non-positive StartMinor to 1, so readers can iterate
 * without null checks. TryRunDirectStartMacros passes each setup macro to ActivityService and
 * reports whether any failed.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIBEVAN.GameTime;
using PRIBEVAN.Storage;
using PRIBEVAN;

namespace Lantaro.MyChild.Model
{
    // Configuration for how a single game day starts
    public class DayConfig : AbstractRule, IDayConfig
    {
        // Properties

        public string Comment { get; private set; }

        // XML serialisation requires the use of a list instead of a string[]
        public List<string> DirectStartSetupMacros { get; private set; }
        public List<string> StartupEvents { get; private set; }

        public int Day { get; private set;}

        public TimeOfDayPeriod StartMajor { get; private set; }

        public int StartMinor { get; private set; }

        public bool OvertimeEnabled { get; private set; }

        public Dictionary<TimeOfDayPeriod, List<KeyValuePair<string, int>>> MandatoryActivites { get; private set; }

        // What we need to create and save this data type as XML
        public static DayConfig Create(
            int dayNum,
            string uniqueName,
            TimeOfDayPeriod majorPeriod,
            int minorPeriod,
            bool overtimeEnabled,
            List<string> startupEvents,
            List<string> directStartMacros,
            Dictionary<TimeOfDayPeriod, List<KeyValuePair<string, int>>> activities)
        {
            // Collections are stored as passed, with no copying or null checks; those are left to
            // the lifecycle hooks.
            return new DayConfig()
            {
                Name = uniqueName,
                Day = dayNum,
                StartMajor = majorPeriod,
                StartMinor = minorPeriod,
                OvertimeEnabled = overtimeEnabled,
                StartupEvents = startupEvents,
                DirectStartSetupMacros = directStartMacros,
                MandatoryActivites = activities
            };
        }

        // Lifecycle
        //---------------------------------------------------------------------

        protected override void OnInitialise()
        {
            base.OnInitialise();

            // A minor period of 0 or below becomes 1, so -3 or 0 both start the day at step 1.
            if (StartMinor <= 0)
            {
                StartMinor = 1;
            }
        }

        // Called after deserialisation to do any required initialisation
        protected override void OnPreProcess()
        {
            base.OnPreProcess();

            // After loading, absent collections become empty ones so later loops need no null
            // checks.
            if (DirectStartSetupMacros == null)
            {
                DirectStartSetupMacros = new List<string>();
            }
            if (StartupEvents == null)
            {
                StartupEvents = new List<string>();
            }

            if (MandatoryActivites == null)
            {
                MandatoryActivites = new Dictionary<TimeOfDayPeriod, List<KeyValuePair<string, int>>>();
            }
        }

        protected override void OnProcess()
        {
            base.OnProcess();

            // Parse the raw data into it's subelements
            if (DirectStartSetupMacros == null)
            {
                // Repeats the null checks, this time logging an error before substituting an empty
                // list.
                Log.Error("DayConfig", string.Format("{0} day config does not have any direct start macros, collection was null", Name), null);
                DirectStartSetupMacros = new List<string>();
            }
            if (StartupEvents == null)
            {
                Log.Error("DayConfig", string.Format("{0} day config does not have any direct start events, collection was null", Name), null);
                StartupEvents = new List<string>();
            }
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
        }

        // Behaviour
        //---------------------------------------------------------------------
        public bool TryRunDirectStartMacros()
        {
            // Every macro is attempted even after a failure. The result is true when at least one
            // macro failed, and false when all ran or the list is empty.
            bool returnVal = false;
            int num = DirectStartSetupMacros.Count;
            for (int i = 0; i < num; ++i)
            {
                string macro = DirectStartSetupMacros[i];
                if (!ActivityService.Instance.FoundAndRunMacro(macro))
                {
                    Log.Error("Failed to run direct start macro for day config " + Name + ". Macro was : " + macro, null);
                    returnVal = true;
                }
            }
            return returnVal;
        }
    }
}
