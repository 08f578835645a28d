/*
 * Fills a fixed grid of calendar cells for the in-game month. The month comes from the game day
 * counter, with day 1 mapped to 19 July 1951. InitialMonthSetup computes the date, clears every
 * cell, collects this month's CalendarDay rules and lays the days out from the month's first
 * weekday. Past days are crossed off, and only days with a rule entry get an enabled button.
 * PopulateDayCloseup then shows the rule text for a clicked cell.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CalendarHandler : MonoBehaviour
{

    public GameObject[] calendarDays;
    public Text CloseupDay;
    public Text CloseupText;

    private int _currentSetMonth;

    private int _day;

    private int _month;

    public DateTime _dateTime;

    private List<CalendarDay> _thisMonthDays = new List<CalendarDay>();

    // Start is called before the first frame update
    void Start()
    {
        InitialMonthSetup();
    }

    public void InitialMonthSetup()
    {
        SetDateTime();

        // A _currentSetMonth of 0 never passes this check, so in that case the grid is rebuilt.
        if(_currentSetMonth != 0 && _currentSetMonth == _month)
        {
            return;
        }

        CleanUpDays();

        UpdateMonthDays();

        MarkDaysOnCalendar();
    }

    private void CleanUpDays()
    {
        foreach (var day in calendarDays)
        {
            day.GetComponent<CalendarCell>().ClearAll();
            // Every button starts disabled here; MarkDaysOnCalendar re-enables only the days that
            // have a rule entry.
            day.GetComponent<Button>().enabled = false;
        }
    }

    private void SetDateTime()
    {
        _dateTime = new DateTime(1951, 7,19);
        // Offsets from the base date by Day - 1. For example, Day 14 adds 13 days and gives 1
        // August 1951, so _month becomes 8 and _day becomes 1.
        _dateTime = _dateTime.AddDays( Singleton<GameTimeService>.Instance.Day - 1);
        _day = _dateTime.Day;
        _month = _dateTime.Month;
    }

    private void UpdateMonthDays()
    {
        _thisMonthDays.Clear();
 
        // Days are filtered by month number only; the year plays no part in the match.
        var allDays = GameRules<MyChildRules>.Get<ICalendarDay>();

        foreach (var day in allDays)
        {
            if(day.Month == _month)
            {       
                _thisMonthDays.Add(day as CalendarDay);
            }
        }

        allDays.Clear();
    }

    private void MarkDaysOnCalendar()
    {
        // DayOfWeek counts Sunday as 0 and Monday as 1. After the Sunday-to-7 change below,
        // firstWeekDay is the 1-based column of day 1 in a Monday-first grid.
        int firstWeekDay = (int)new DateTime(1951, _month, 1).DayOfWeek;

        // Convert sunday to weekday standard.
        if(firstWeekDay == 0)
        {
            firstWeekDay = 7;
        }

        int daysInMonth = DateTime.DaysInMonth(1951, _month);

        int daysHandled = 1;

        int countDay = 1;

        foreach (var day in calendarDays)
        {
            // Cells before the first weekday and cells after the month's last day stay blank. For
            // example, August 1951 starts on a Wednesday, so firstWeekDay is 3: cells 1 and 2 are
            // skipped and cell 3 shows day 1.
            if(daysHandled>=firstWeekDay && countDay<=daysInMonth)
            {
                var cell = day.GetComponent<CalendarCell>();
                cell.SetDay(countDay);

                // Only days strictly before the current day are crossed; the current day itself is
                // not.
                if (countDay < _day)
                {
                    cell.SetCrossedDay();
                }

                if (IsActiveDay(countDay))
                {
                    cell.SetActiveDay();
                    day.GetComponent<Button>().enabled = true;
                }
             
                countDay++;
            }
            daysHandled++;
        }
    }

    private bool IsActiveDay(int day)
    {
        foreach (var calendarDay in _thisMonthDays)
        {
            if(calendarDay.Day == day) 
            {
                return true;
            }
        }

        return false;
    }

    private CalendarDay GetCalendarDay(int day)
    {
        foreach (var calendarDay in _thisMonthDays)
        {
            if (calendarDay.Day == day)
            {
                return calendarDay;
            }
        }

        return null;
    }

    public void PopulateDayCloseup(CalendarCell calendarCell)
    {
        // GetCalendarDay returns null for a day without a rule entry. Buttons are enabled only on
        // days that have one.
        var activeDay = GetCalendarDay(calendarCell.day);
        CloseupDay.text = calendarCell.day.ToString();
        CloseupText.text = activeDay.Text;
    }
}
