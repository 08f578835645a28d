using System;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
    /// <summary>
    /// The checks that activities name in their restriction lists (see ActivityService). Each one
    /// answers whether the activity may run now, read from the current game state.
    /// </summary>
    public static class Restrictions
    {
        /// <summary>
        /// A flag property that has never been set counts as false, and is not created by asking.
        /// </summary>
        private static bool IsFlagSet(string propertyName)
        {
            return GlobalProperties.Has(propertyName) && GlobalProperties.Get<bool>(propertyName);
        }

        public static class Child
        {
            private static AwayState CurrentAwayState
            {
                get { return GlobalProperties.Get("ChildAwayState", AwayState.Available); }
            }

            private static InteractionState CurrentInteractionState
            {
                get { return GlobalProperties.Get("ChildInteractionState", InteractionState.Normal); }
            }

            public static bool Available()
            {
                return CurrentAwayState == AwayState.Available;
            }

            /// <summary>
            /// The child is up and dressed: awake, and neither in bed nor ill.
            /// </summary>
            public static bool AvailableForOutfit()
            {
                var awayState = CurrentAwayState;
                return CurrentInteractionState == InteractionState.Normal && awayState != AwayState.InBed && awayState != AwayState.Ill;
            }

            public static bool InBed()
            {
                return CurrentAwayState == AwayState.InBed;
            }

            /// <summary>
            /// The child can eat while the stomach is not full.
            /// </summary>
            public static bool Hungry()
            {
                return MyChildProperty.Fullness < 1f;
            }

            public static bool Sleeping()
            {
                return CurrentInteractionState == InteractionState.Sleeping;
            }

            public static bool WearingFlag()
            {
                var inventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);
                var flag = inventory != null ? inventory.GetItem("Flag") as WearableItem : null;
                return flag != null && flag.IsEquipped();
            }

            public static bool NotWearingFlag()
            {
                return !WearingFlag();
            }

            /// <summary>
            /// Passes while the child is not traumatized for a bath (restriction
            /// ChildNotTraumatizedForBath).
            /// </summary>
            public static bool TraumatizedForBath()
            {
                return !IsFlagSet("TraumatizedForBath");
            }

            /// <summary>
            /// Passes while the child is not traumatized for playing ball.
            /// </summary>
            public static bool TraumatizedForBall()
            {
                return !IsFlagSet("TraumatizedForBall");
            }

            /// <summary>
            /// Passes while the child is not traumatized for eating.
            /// </summary>
            public static bool TraumatizedForEat()
            {
                return !IsFlagSet("TraumatizedForEat");
            }
        }

        public static class Activity
        {
            /// <summary>
            /// Fails while "GetInBed" waits among today's mandatory activities behind others.
            /// </summary>
            public static bool GetInBedNotQueuedLater()
            {
                var mandatories = ActivityService.Instance.CurrentMandatoryActivities;
                return mandatories.FindIndex(m => m.noParamName == "GetInBed") <= 0;
            }

            public static bool NoDueDocuments()
            {
                var documents = GameRules<MyChildRules>.GetAs<GameInventory, DocumentInventory>("DocumentsInventory", true);
                return documents == null || !documents.HaveDueDateDocuments();
            }

            public static bool NoMandatories()
            {
                return !ActivityService.Instance.AnyMandatoryActivities;
            }

            public static bool SchoolIsNextMandatory()
            {
                return ActivityService.Instance.GetNextMandatoryActivity() == "School";
            }
        }

        public static class Navigation
        {
            /// <summary>
            /// Whether the place (the player's current one unless given) is the named navigation or
            /// its scene, or one of a named group's. A name that is no navigation rule is compared
            /// with the place itself.
            /// </summary>
            public static bool IsInsideNavigation(string navigationName, string place = null)
            {
                if (string.IsNullOrEmpty(navigationName))
                {
                    return false;
                }
                if (place == null)
                {
                    place = GlobalProperties.Get<string>("Place", null);
                }
                if (string.IsNullOrEmpty(place))
                {
                    return false;
                }

                var navigation = GameRules<MyChildRules>.Contains<INavigation>(navigationName) ? GameRules<MyChildRules>.Get<INavigation>(navigationName, false) : null;
                var group = navigation as GroupedNavigation;
                if (group != null)
                {
                    return group.NavigationNames.Exists(name => name != navigationName && IsInsideNavigation(name, place));
                }
                var room = navigation as Lantaro.MyChild.Navigation;
                if (room != null)
                {
                    return string.Equals(room.SceneName, place, StringComparison.OrdinalIgnoreCase) || string.Equals(room.Name, place, StringComparison.OrdinalIgnoreCase);
                }
                return string.Equals(navigationName, place, StringComparison.OrdinalIgnoreCase);
            }

            public static bool IsOutside()
            {
                return IsInsideNavigation("Outside");
            }

            public static bool IsInLivingroom()
            {
                return IsInsideNavigation("Livingroom");
            }

            public static bool IsOutsideOrSchoolYard()
            {
                return IsInsideNavigation("Outside") || IsInsideNavigation("SchoolYard");
            }

            /// <summary>
            /// The child (not the player) is somewhere outside, so it is dressed for outdoors.
            /// </summary>
            public static bool ChildOutfitterOutside()
            {
                var childLocation = GlobalProperties.Get<string>("ChildLocation", null);
                if (string.IsNullOrEmpty(childLocation))
                {
                    return false;
                }
                return IsInsideNavigation("OutsideAll", childLocation) || IsInsideNavigation("Outside", childLocation);
            }
        }

        public static class Time
        {
            /// <summary>
            /// The calendar's date of a game day: day 1 is 19 July 1951.
            /// </summary>
            private static DateTime Date
            {
                get { return new DateTime(1951, 7, 19).AddDays(GameTimeService.Instance.Day - 1); }
            }

            public static bool Is17thOfMay()
            {
                var date = Date;
                return date.Month == 5 && date.Day == 17;
            }

            public static bool IsMorning()
            {
                return GameTimeService.Instance.PeriodOfDay == TimeOfDayPeriod.Morning;
            }

            public static bool IsEvening()
            {
                var period = GameTimeService.Instance.PeriodOfDay;
                return period == TimeOfDayPeriod.Evening || period == TimeOfDayPeriod.EveningOvertime;
            }

            /// <summary>
            /// Every minor step of the current major period is used up.
            /// </summary>
            public static bool NoMinorUnitsLeft()
            {
                var majorPeriod = GameTimeService.Instance.GetMajorTimePeriod();
                return majorPeriod != null && GameTimeService.Instance.MinorPeriod > majorPeriod.NumMinorPeriods;
            }
        }
    }
}
