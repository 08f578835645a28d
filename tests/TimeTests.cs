using System;
using System.IO;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using LantaroHost;
using PRIBEVAN;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Time: the game is booted through the host and a new game started; the clock, the end of
/// the day and the daily schedule are then driven by console lines and clicks on the HUD's calendar
/// and activity buttons.
/// </summary>
public class TimeTests
{
    /// <summary>How often the game event was fired since the given log line.</summary>
    static int Fired(Host host, string gameEvent, int since = 0)
    {
        return host.Log.Skip(since).Count(line => line.Contains("invoked event '" + gameEvent + "'"));
    }

    static Clock Clock()
    {
        return GameObject.Find("Clock").GetComponent<Clock>();
    }

    static string CalendarDay()
    {
        return GameObject.Find("Calendar").GetComponent<Calendar>().dayTextMeshPro.text;
    }

    /// <summary>
    /// Day 1 is Thursday 19 July 1951, morning, minor period 1, with the morning's three time
    /// units on the clock. A new major period fires its TIME_* event, the clock shows its icon and
    /// the dial clocks (switched from the plain to the wired one) show three quarters of the day.
    /// The next day after day 2 is day 4 (the day skipper skips day 3), a Sunday in the second
    /// chapter, whose day config turns overtime on, and whose evening is a Sunday evening; going back
    /// skips day 3 again.
    /// </summary>
    [Fact]
    public void ClockPeriodsDaysSkipperAndCalendar()
    {
        var host = NewGame("Karin");
        Assert.Equal("Thursday", host.Line("get NamedDay"));
        Assert.Equal("Morning", host.Line("get PeriodOfDay"));
        Assert.Equal("1", host.Line("get MinorPeriod"));
        Assert.Equal("19", CalendarDay());
        Assert.Equal(3, Clock().TimeUnitImages_Unused.Count(image => image.enabled));
        Assert.Equal("Morning", Clock().PeriodIconImage.sprite.name);

        int logged = host.Log.Count;
        Assert.Equal("Changed to period Evening", host.Line("major Evening"));
        Assert.Equal(1, Fired(host, "GlobalEvent/Time/Evening", logged));
        Assert.Equal("Evening", Clock().PeriodIconImage.sprite.name);
        Assert.Equal(0.75f, GameObject.Find("TempClock").GetComponent<TempClock>().overlay.fillAmount, 3);
        host.Line("click WiredClockButton");
        Assert.Null(GameObject.Find("TempClock"));
        var wired = GameObject.Find("TempWiredClock").GetComponent<TempWiredClock>();
        Assert.Equal("EveningSky", wired.TimePeriodImage.sprite.name);
        Assert.Equal(0.75f, wired.secundaryOverly.fillAmount, 3);

        Assert.Equal(2, Clock().TimeUnitImages_Unused.Count(image => image.enabled));
        Assert.Equal("Changing to day 2", host.Line("nextday"));
        Assert.Equal("Morning", host.Line("get PeriodOfDay"));
        Assert.Equal(3, Clock().TimeUnitImages_Unused.Count(image => image.enabled));
        Assert.Equal("Changing to day 4", host.Line("nextday"));
        Assert.Equal("Sunday", host.Line("get NamedDay"));
        Assert.Equal(1, Fired(host, "GlobalEvent/Time/Sunday", logged));
        Assert.Equal("SecondChapter", host.Line("get Chapter"));
        Assert.Equal("True", host.Line("get Navigation/Outside/IsOvertimeAccessible"));
        Assert.Equal("22", CalendarDay());
        host.Line("major Evening");
        Assert.Equal(1, Fired(host, "GlobalEvent/Time/Sunday/Evening", logged));
        Assert.Equal("Changing to day 2", host.Line("previousday"));
    }

    /// <summary>
    /// Six presses on the calendar within one period end the day: the save screen covers the
    /// change, the day moves on with its DayChange events, the child is available again, the game
    /// is autosaved, the day roll starts and the next day's first mandatory is queued.
    /// </summary>
    [Fact]
    public void EndOfDayMovesToTheNextDayAndSaves()
    {
        var host = NewGame("Klaus");
        string autosave = Path.Combine(Application.persistentDataPath, "Saves", "GameAutosave", "AutoSave.json");
        var firstSave = File.GetLastWriteTimeUtc(autosave);
        host.Line("set ChildAwayState InBed");
        int logged = host.Log.Count;
        // The presses count within one period of the day.
        for (int i = 0; i < 5; i++) host.Click("Calendar");
        host.Line("major Noon");
        host.Click("Calendar");
        Assert.Equal(0, Fired(host, "GlobalEvent/Time/DayChangeDuringTween", logged));
        for (int i = 0; i < 4; i++) host.Click("Calendar");
        Assert.Equal(0, Fired(host, "GlobalEvent/Time/DayChangeDuringTween", logged));
        host.Line("click Calendar");

        Assert.Equal(2, GameTimeService.Instance.Day);
        foreach (var step in new[] { "DayChangeDuringTween", "DayChange", "DayChangeAfterTween", "DayChangeBeforeTween" })
            Assert.Equal(1, Fired(host, "GlobalEvent/Time/" + step, logged));
        Assert.True(TweenDay2Day.HasStarted);
        Assert.False(Game.Find<AbstractNamedPanel>("Savescreen").gameObject.activeSelf);
        Assert.Equal("Available", host.Line("get ChildAwayState"));
        Assert.Contains("#Story_Day_002@Start", host.Line("listmandatory"));
        Assert.True(File.GetLastWriteTimeUtc(autosave) > firstSave);
    }

    /// <summary>
    /// The day's mandatories are queued in order and nothing runs while the opening dialogue
    /// is on; once it is over, an activity's cost moves the minor period, one that would leave no
    /// time for the mandatory is refused, the mandatory itself fills the period and the next major
    /// period follows with its mandatory, queued once. Promises are kept or broken once.
    /// </summary>
    [Fact]
    public void ScheduleRunsActivitiesWithinTheirTime()
    {
        var host = NewGame("Klaus");
        Assert.Equal("Current mandatory tasks : \t#Story_Day_001@Start\n\tEat\n", host.Line("listmandatory"));
        host.Line("click DrawActivityButton");
        Assert.Equal("1", host.Line("get MinorPeriod"));
        PlayDialogue(host);

        host.Line("click DrawActivityButton");
        host.Line("click DrawActivityButton");
        Assert.Equal("3", host.Line("get MinorPeriod"));
        host.Line("click DrawActivityButton");
        Assert.Equal("3", host.Line("get MinorPeriod"));

        int logged = host.Log.Count;
        host.Line("click EatActivityButton");
        Assert.Equal(1, host.Log.Skip(logged).Count(line => line.Contains("Next mandatory queued is : PlayWithBall")));
        Assert.Equal("Afternoon", host.Line("get PeriodOfDay"));
        Assert.Equal("1", host.Line("get MinorPeriod"));
        Assert.Equal("Current mandatory tasks : \tPlayWithBall\n", host.Line("listmandatory"));

        // A promise made with "add promise" is kept by running its activity, and is then not reported broken when
        // its time is up; a promise not kept is reported broken once when its days are over. A promise for
        // something that is not an activity is not made.
        host.Line("nextday");
        PlayDialogue(host);
        logged = host.Log.Count;
        host.Line("add promise PlayWithBall");
        host.Line("add promise Fish");
        host.Line("add promise Nothing");
        Assert.Equal(2, ActivityService.Instance.CurrentPromisActivities.Count);

        host.Line("click FishActivityButton");
        host.Line("click EatActivityButton");
        Assert.Equal("Afternoon", host.Line("get PeriodOfDay"));
        Assert.Equal(1, Fired(host, "KeptPromise", logged));
        Assert.Equal(0, Fired(host, "BrokenPromise", logged));

        host.Line("nextday");
        host.Line("nextday");
        Assert.Equal(1, Fired(host, "BrokenPromise", logged));
        Assert.Empty(ActivityService.Instance.CurrentPromisActivities);
    }
}
