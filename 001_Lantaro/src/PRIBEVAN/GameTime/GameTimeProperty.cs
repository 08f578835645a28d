/*
 * Holds one point in game time as day, place, major period of day and minor period, with static
 * helpers that format or compare any IGameTimeProperty the same way. Text comes in three detail
 * levels: approximate (day, period, place), full (day, place, period and minor period) and day
 * plus place only. Each level has a field-based static method, an IGameTimeProperty overload that
 * forwards to it, and an instance property that calls it. The equality overloads compare different
 * subsets of the four fields, so the overload chosen decides what counts as equal.
 */
using System;
using PRIBEVAN;
using System.Linq;
using System.Text;

namespace PRIBEVAN.GameTime
{
    public class GameTimeProperty : IEquatable<GameTimeProperty>
    {
        public GameTimeProperty()
        {

        }
        /// <summary>
        /// Only this constructor sets the four values; the parameterless one leaves Day and
        /// MinorPeriod at 0, Place null and PeriodOfDay at its default.
        /// </summary>
        public GameTimeProperty(int day, string place, TimeOfDayPeriod period, int minorPeriod)
        {
            Day = day;
            Place = place;
            PeriodOfDay = period;
            MinorPeriod = minorPeriod;
        }

        public int MinorPeriod { get; private set; }

        public int Day { get; private set; }
        public string Place { get; private set; }

        public TimeOfDayPeriod PeriodOfDay { get; private set; }

        public static TimeOfDayPeriod GetPeriod(string periodName)
        {
            try
            {
                // The parse ignores letter case. Null or unmatched names throw, which the catch
                // turns into Undefined. Enum.Parse also accepts a numeric string, even one no
                // member is defined for.
                TimeOfDayPeriod newMajorPeriod = (TimeOfDayPeriod)Enum.Parse(typeof(TimeOfDayPeriod), periodName, true);
                return newMajorPeriod;
            }
            catch (Exception e)
            {
                // The log message lists every valid enum name so a bad name from data can be
                // corrected.
                Log.Error("Time", "Period string is not a valid time period: '" + periodName + "'. Possible values are: " + string.Join(", ", Enum.GetNames(typeof(TimeOfDayPeriod))) + " exception was: " + e.Message + "\n\n" + e.StackTrace);
                return TimeOfDayPeriod.Undefined;
            }
        }

        /// <summary>
        /// Formats the time as a meaningful string
        /// </summary>
        public static string GetApproxGameTimeString(IGameTimeProperty gameTime)
        {
            return GetApproxGameTimeString(gameTime.Day, gameTime.Place, gameTime.PeriodOfDay);
        }

        /// <summary>
        /// For day 3, a null or empty place and period Undefined, this gives
        /// "Day3.Undefined.Undefined". The period comes before the place here.
        /// </summary>
        public static string GetApproxGameTimeString(int day, string place, TimeOfDayPeriod period)
        {
            var sb = new StringBuilder();
            sb.Append("Day");
            sb.Append(day.ToString());
            sb.Append(".");
            sb.Append(period.ToString());
            sb.Append(".");
            sb.Append(string.IsNullOrEmpty(place) ? "Undefined" : place);

            return sb.ToString();
        }

        public string ApproxGameTimeString
        {
            get
            {
                return GetApproxGameTimeString(Day, Place, PeriodOfDay);
            }
        }

        /// <summary>
        /// Formats the time as a meaningful string
        /// </summary>
        public static string GetGameTimeString(IGameTimeProperty gameTime)
        {

            return GetGameTimeString(gameTime.Day, gameTime.Place, gameTime.PeriodOfDay, gameTime.MinorPeriod);
        }

        /// <summary>
        /// For day 3, place "Hall", period Undefined and minor period 2, this gives
        /// "Day3.Hall(Undefined.2)". The place comes before the bracketed period here.
        /// </summary>
        public static string GetGameTimeString(int day, string place, TimeOfDayPeriod period, int minorPeriod)
        {
            var sb = new StringBuilder();
            sb.Append("Day");
            sb.Append(day.ToString());
            sb.Append(".");
            sb.Append(string.IsNullOrEmpty(place) ? "Undefined" : place);
            sb.Append("(");
            sb.Append(period.ToString());
            sb.Append(".");
            sb.Append(minorPeriod.ToString());
            sb.Append(")");

            return sb.ToString();
        }

        public string GameTimeString
        {
            get
            {
                return GetGameTimeString(Day, Place, PeriodOfDay, MinorPeriod);
            }
        }

        public static string GetTimeAndPlaceString(IGameTimeProperty gameTime)
        {
            return GetTimeAndPlaceString(gameTime.Day, gameTime.Place);
        }

        /// <summary>
        /// For day 3 and an empty place, this gives "Day3.Undefined".
        /// </summary>
        public static string GetTimeAndPlaceString(int day, string place)
        {
            var sb = new StringBuilder();
            sb.Append("Day");
            sb.Append(day.ToString());
            sb.Append(".");
            sb.Append(string.IsNullOrEmpty(place) ? "Undefined" : place);

            return sb.ToString();
        }

        public string TimeAndPlaceString
        {
            get
            {
                return GetTimeAndPlaceString(Day, Place);
            }
        }

        /// <summary>
        /// A comparison only happens when both arguments are GameTimeService instances; any other
        /// pair, including nulls, gives false.
        /// </summary>
        public bool Equals(object x, object y)
        {
            var a = x as GameTimeService;
            var b = y as GameTimeService;
            if (a != null && b != null) return Equals(a, b);
            return false;
        }

        /// <summary>
        /// PeriodOfDay is not compared, so two times that differ only in major period are equal
        /// here. Both arguments are dereferenced without a null check.
        /// </summary>
        public bool Equals(IGameTimeProperty time, IGameTimeProperty other)
        {
            return time.Day == other.Day && time.Place == other.Place && time.MinorPeriod == other.MinorPeriod;
        }

        public bool Equals(GameTimeProperty other)
        {
            // All four fields must match, and a null other gives false. Place is compared by
            // string value.
            return other != null && Day == other.Day && Place == other.Place && PeriodOfDay == other.PeriodOfDay && MinorPeriod == other.MinorPeriod;
        }

        public bool Equals(IGameTimeProperty other)
        {
            return other != null && Day == other.Day && Place == other.Place && PeriodOfDay == other.PeriodOfDay && MinorPeriod == other.MinorPeriod;
        }

        /// <summary>
        /// Matches on day and place only, ignoring both periods.
        /// </summary>
        public bool Equals(int day, string area)
        {
            return Day == day && Place == area;
        }

        public bool Equals(TimeOfDayPeriod majorPeriod)
        {
            return PeriodOfDay == majorPeriod;
        }

        public bool Equals(int minorPeriod)
        {
            return MinorPeriod == minorPeriod;
        }

        /// <summary>
        /// Static forms of the partial matches, reading the fields from any IGameTimeProperty.
        /// </summary>
        public static bool Equals(IGameTimeProperty gameTime, int day, string area)
        {
            return gameTime.Day == day && gameTime.Place == area;
        }

        public static bool Equals(IGameTimeProperty gameTime, TimeOfDayPeriod majorPeriod)
        {
            return gameTime.PeriodOfDay == majorPeriod;
        }

        public static bool Equals(IGameTimeProperty gameTime, int minorPeriod)
        {
            return gameTime.MinorPeriod == minorPeriod;
        }

        /// <summary>
        /// The obj argument is ignored and this instance's own fields are hashed. Place must not be
        /// null, because its GetHashCode is called directly.
        /// </summary>
        public int GetHashCode(object obj)
        {
            return Day.GetHashCode() ^ Place.GetHashCode() ^ PeriodOfDay.GetHashCode() ^ MinorPeriod.GetHashCode();
        }

        /// <summary>
        /// ToString uses the full form, with place and both periods.
        /// </summary>
        public override string ToString()
        {
            return GameTimeString;
        }
    }
}
