/*
 * Holds string constants for game-time names, the time-of-day period enum and the read-only shape
 * of a game-time property.
 */
using UnityEngine;
using PRIBEVAN;

namespace PRIBEVAN.GameTime
{
    public static class GameTimeProperties 
    {
        public const string Undefined           = "Undefined";
        public const string DefaultDayPrefix    = "Day";
        public const string GenericDay          = "GenericDay";

        public const string MinorPeriod     = "MinorPeriod";
        public const string DayTimeAndPlace = "DayTimeAndPlace";
        public const string TimeAndPlace    = "TimeAndPlace";
        public const string Place           = "Place";
        public const string Day             = "Day";
        public const string NamedDay        = "NamedDay";
        public const string PeriodOfDay     = "PeriodOfDay";
        public const string TimeOfDay       = "TimeOfDay";
    }

    /// <summary>
    /// Periods after Undefined use distinct powers of two, so they can be OR-ed: Morning | Evening
    /// is 1 | 8 = 9. The enum has no Flags attribute, so such a combination formats as 9 rather
    /// than by name.
    /// </summary>
    [TypeAlias]
    public enum TimeOfDayPeriod
    {
        Undefined       = 0,
        Morning         = 1,
        Noon            = 2,
        Afternoon       = 4,
        Evening         = 8,
        EveningOvertime = 16,
        Night           = 32
    }

    /// <summary>
    /// Combines day, minor period, place and period of day with three preformatted string views.
    /// </summary>
    public interface IGameTimeProperty
    {
        int             Day                 { get; }
        int             MinorPeriod         { get; }
        string          Place               { get; }
        TimeOfDayPeriod PeriodOfDay         { get; }

        string          ApproxGameTimeString{ get; }
        string          GameTimeString      { get; }
        string          TimeAndPlaceString  { get; }
    }
}
