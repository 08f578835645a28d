/*
 * A rule naming a span of days to skip, from DaySkipFrom to DaySkipTo, checked when processed.
 */
using Model;
using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Storage;
using System.Linq;
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class DaySkipper : AbstractRule, IDaySkipper
    {
        public int DaySkipFrom { get; private set; }

        public int DaySkipTo { get; private set; }

        //Returns if the Daily info is valid. E.g. -1 = invalid
        public bool IsValid()
        {
            // Valid when From is at least 0 and To is not before From; for example 3 to 3 is
            // valid, but 5 to 4 is not.
            return (!(DaySkipFrom < 0) && !(DaySkipTo < DaySkipFrom));
        }

        //Performs sanity checking on the day skipper values
        protected override void OnPreProcess()
        {
            base.OnPreProcess();

            // A zero in either field marks the skipper unset: both become -1. The check below then
            // logs it, and IsValid returns false.
            if (DaySkipFrom == 0 || DaySkipTo == 0)
            {
                DaySkipFrom = DaySkipTo = -1;
            }

            if (DaySkipFrom < 0 || DaySkipTo < DaySkipFrom)
            {
                Log.Error("Rule", "DaySkipper of name " + Name + " has invalid values in from (" + DaySkipFrom + ")/to(" + DaySkipTo + ") fields");
            }
        }
    }
}
