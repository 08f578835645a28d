using System;
using System.Collections.Generic;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

namespace LantaroHost
{
    /// <summary>
    /// The game's clock and day in "Main": the clock HUD (period icon and time-unit balls), the dial
    /// clocks and their switch, the calendar (six presses end the day), the end of day (PreDayLogic,
    /// the save screen, the day-roll tween that starts on DayChangeBeforeTween) and a button per
    /// activity of the daily schedule.
    /// </summary>
    public sealed partial class Scenes
    {
        /// <summary>The activities that get a button "&lt;Activity&gt;ActivityButton" (ActivityButton).</summary>
        public static readonly string[] ActivityButtons = { "Eat", "Draw", "Fish", "PlayWithBall" };

        void BuildTime(GameObject root)
        {
            var hud = Child(root, "TimeHud");

            // The clock: period icon (morning, noon, afternoon, evening/night) and three time-unit balls.
            var clock = Child<Clock>(hud);
            clock.PeriodIconImage = Child(clock.gameObject, "PeriodIcon").AddComponent<Image>();
            clock.PeriodIconImageTween = Child(clock.gameObject, "PeriodIconTween").AddComponent<Image>();
            clock.PeriodIconSprites = Sprites("Morning", "Noon", "Afternoon", "Evening");
            clock.TimeUnitImages_Glows = Images(clock.gameObject, "Glow", 3);
            clock.TimeUnitImages_Unused = Images(clock.gameObject, "Unused", 3);
            clock.TimeUnitImages_Used = Images(clock.gameObject, "Used", 3);
            clock.TimeUnitSprites_Unused = Sprites("MorningUnused", "NoonUnused", "AfternoonUnused", "EveningUnused");
            clock.TimeUnitSprites_Used = Sprites("MorningUsed", "NoonUsed", "AfternoonUsed", "EveningUsed");
            clock.WhiteGlow = Sprites("WhiteGlow")[0];
            clock.RedGlow = Sprites("RedGlow")[0];

            // The dial clocks, plain and wired (shown when switched to), and the buttons that switch them.
            var dials = Child(hud, "DialClocks");
            var dial = Dial<TempClock>(dials);
            var wired = Dial<TempWiredClock>(dials);
            wired.secundaryOverly = Child(wired.gameObject, "SecondaryOverlay").AddComponent<Image>();
            wired.TimePeriodImage = Child(wired.gameObject, "TimePeriod").AddComponent<Image>();
            wired.TimePeriods = Sprites("MorningSky", "NoonSky", "AfternoonSky", "EveningSky");
            wired.gameObject.SetActive(false);
            var switcher = dials.AddComponent<SwitchClocks>();
            switcher.Clocks = new[] { dial.gameObject, wired.gameObject };
            Button(dials, "DialClockButton", () => switcher.SwitchClock(0));
            Button(dials, "WiredClockButton", () => switcher.SwitchClock(1));

            // The calendar: the day's date; its button is wired by the calendar itself.
            var calendarObject = Child(hud, "Calendar");
            calendarObject.AddComponent<Button>();
            var calendar = calendarObject.AddComponent<Calendar>();
            calendar.dayTextMeshPro = Child(calendarObject, "Day").AddComponent<TMPro.TextMeshProUGUI>();
            calendar.monthTextMeshPro = Child(calendarObject, "Month").AddComponent<TMPro.TextMeshProUGUI>();

            // The end of day, the save screen it shows, and the panel shown when the last chapter ends.
            var preDay = Child<PreDayLogic>(root);
            Inspector.Set(preDay, "_chapterSummaryPanel", root.GetComponentInChildren<ChapterSummaryPanel>(true));
            var completed = Panel<BasicMenuPanel>(root, "CompletedGamePanel");
            Inspector.Set(completed, "_startDisabledMenu", true);
            Inspector.Set(preDay, "_completedGamePanel", completed);
            Inspector.Set(Panel<BasicMenuPanel>(root, "Savescreen"), "_startDisabledMenu", true);

            // The day roll: on DayChangeBeforeTween it is prepared, then run (which lets PreDayLogic go on).
            var day2Day = Child<TweenDay2Day>(hud);
            foreach (var field in new[] { "PreviousDay", "CurrentDay", "NextDay", "NextAgainDay", "CurrentNamedDay", "NextNamedDay", "CurrentMonth", "NextMonth" })
                typeof(TweenDay2Day).GetField(field).SetValue(day2Day, Child(day2Day.gameObject, field).AddComponent<TMPro.TextMeshProUGUI>());
            foreach (var field in new[] { "DayContainer", "DayContainerTarget", "NamedDayContainer", "NamedDayContainerTarget", "MonthContainer", "MonthContainerTarget" })
                typeof(TweenDay2Day).GetField(field).SetValue(day2Day, Child(day2Day.gameObject, field).AddComponent<RectTransform>());
            var onDayChange = Child<ObserableEventFiredHandler>(hud);
            Inspector.Set(onDayChange, "_eventName", "GlobalEvent/Time/DayChangeBeforeTween");
            var prepare = Child<EventRunCommand>(onDayChange.gameObject);
            prepare.EventsOnRun = new UnityEngine.Events.UnityEvent();
            prepare.EventsOnRun.AddPersistentListener(day2Day.PrepareTween);
            var roll = Child<TweenCommand>(onDayChange.gameObject);
            roll.TweensToFire = new List<AbstractTween> { day2Day };
            // The day-to-day panel covers the screen while the days roll on.
            var dayToDay = Panel<DayToDayPanel>(hud, "DayToDayPanel");
            Inspector.Set(dayToDay, "_startDisabled", true);
            Commands(roll, PanelCommand(roll.gameObject, dayToDay, "Panel/Disable"));
            Commands(onDayChange, PanelCommand(onDayChange.gameObject, dayToDay, "Panel/Enable"), prepare, roll);

            // The daily schedule's activities, each on its own button.
            var activities = Child(root, "Activities");
            foreach (var activity in ActivityButtons)
            {
                var button = Button<ActivityButton>(activities, activity + "ActivityButton");
                Inspector.Set(button, "_button", button.GetComponent<Button>());
                Inspector.Set(button, "activities", new List<string> { activity });
                // The button glows while its activity is the next task and can run.
                var indicator = button.gameObject.AddComponent<InteractableIndicator>();
                Inspector.Set(indicator, "_activityType", activity);
                Inspector.Set(indicator, "_indicatorSettings", ScriptableObject.CreateInstance<IndicatorSettings>());
                indicator.button = button.GetComponent<Button>();
                indicator.Glow = Child(button.gameObject, "Glow");
            }
        }

        static T Dial<T>(GameObject parent) where T : TempClock
        {
            var dial = Child<T>(parent);
            dial.pointer = Child(dial.gameObject, "Pointer").AddComponent<RectTransform>();
            dial.overlay = Child(dial.gameObject, "Overlay").AddComponent<Image>();
            dial.Icon = Child(dial.gameObject, "Icon").AddComponent<Image>();
            dial.Icons = Sprites("Morning", "Noon", "Afternoon", "Evening");
            return dial;
        }

        static Sprite[] Sprites(params string[] names)
        {
            return Array.ConvertAll(names, name =>
            {
                var sprite = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
                sprite.name = name;
                return sprite;
            });
        }

        static Image[] Images(GameObject parent, string name, int count)
        {
            var images = new Image[count];
            for (int i = 0; i < count; i++) images[i] = Child(parent, name + i).AddComponent<Image>();
            return images;
        }
    }
}
