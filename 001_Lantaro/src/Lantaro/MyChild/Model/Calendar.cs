/*
 * Shows the in-game date on two text fields and turns repeated taps into a forced day skip. After
 * the game loads it reads GameTimeService's day, maps day 1 to 19 July 1951, and redraws on every
 * game time change. Taps are counted until PeriodOfDay changes; the sixth tap runs PreDayLogic as
 * a coroutine on GameManager and fires the day-to-day transition event when that coroutine calls
 * back.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Lantaro;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild.Model
{
    public class Calendar : ManagedBehaviour
    {
        public ActivityRestrictionsHandler FreeActivity;

        public TextMeshProUGUI dayTextMeshPro;
        public TextMeshProUGUI monthTextMeshPro;

        /// <summary>
        /// These are game day numbers, not days of the month, and their day text is red on any
        /// weekday.
        /// </summary>
        public static List<int> RedOverrideDays = new List<int>() { 159, 304 };

        protected GameTimeService _gameTimeService;
        private int _day;
        private DateTime _dateTime;

        private Button _button;
        private int _pressCount = 0;

        protected override void OnRegister()
        {
            base.OnRegister();

            Game.Register<Calendar>(this, false);
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            _gameTimeService = global::Singleton<GameTimeService>.Instance;
            _gameTimeService.OnGameTimeChanged.AddListener(OnDayTimeChanged);
            UpdateCalendar();

            _button = GetComponent<Button>();
            // Removing the listener first keeps a single click listener if OnGameLoaded runs more
            // than once.
            _button.onClick.RemoveListener(OnClick);
            _button.onClick.AddListener(OnClick);

            // Listen to time period changes
            GlobalProperties.Register("PeriodOfDay", OnTimeChanged);
        }

        void OnTimeChanged(GameProperty property)
        {
            _pressCount = 0;
        }

        public void OnClick()
        {
            _pressCount++;

            // More than five means the sixth tap triggers. The count restarts after either
            // outcome, so the next skip needs six more taps.
            if (_pressCount > 5)
            {
                PreDayLogic preDay = Game.Find<PreDayLogic>();

                if (preDay != null)
                {
                    GameManager.Instance.StartCoroutine(preDay.Run(PostTransition));
                    Debug.Log("save success!");
                }
                else
                {
                    PRIBEVAN.Log.Error("ForceProgress", "Can't skip since the prelogic started disabled", this);
                }

                _pressCount = 0;
            }
        }

        private void PostTransition()
        {
            GameEventService.Fire("Utility/Day2DayTransition", this);
        }

        private void OnDayTimeChanged()
        {
            UpdateCalendar();
        }

        private void UpdateCalendar()
        {
            _day = GetDay();

            _dateTime = new DateTime(1951, 7, 19);
            // Day 1 gives 19 July 1951; day 14 gives 19 July plus 13 days, which is 1 August 1951.
            _dateTime = _dateTime.AddDays(_day - 1);

            dayTextMeshPro.text = _dateTime.Day.ToString();
            dayTextMeshPro.color = _dateTime.DayOfWeek == DayOfWeek.Sunday ? Color.red : Color.black;
            // Applied after the Sunday rule, so a listed day is red on any weekday; other days
            // keep their Sunday colour.
            dayTextMeshPro.color = RedOverrideDays.Contains(_day) ? Color.red : dayTextMeshPro.color;

            monthTextMeshPro.text = GetMonthAbbrevText(_dateTime, true);
        }

        public static string GetMonthAbbrevText(DateTime dt, bool toUpper)
        {
            // The key uses the full month name formatted in the invariant culture, so it does not
            // depend on the device culture. The three-letter culture abbreviation is the fallback.
            string abbrevKey = "Time_Month_Abbreviated_" + dt.ToString("MMMM", System.Globalization.CultureInfo.InvariantCulture);
            // Culture-formatted short name, used when no localisation key exists.
            string abbrevText = dt.ToString("MMM");

            if (LocalisationService.HasKey(abbrevKey) == true)
            {
                abbrevText = LocalisationService.GetText(abbrevKey);
            }

            if (toUpper == true)
            {
                abbrevText = abbrevText.ToUpper();
            }

            return (abbrevText);
        }

        private int GetDay()
        {
            return global::Singleton<GameTimeService>.Instance.Day;
        }
    }
}
