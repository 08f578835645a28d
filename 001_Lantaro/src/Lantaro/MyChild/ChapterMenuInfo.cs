/*
 * Fills a chapter button with the chapter's localised title and a calendar tile showing the day
 * and month on which the chapter starts, both read from the game rules by the serialized chapter
 * name. The texts are built on start and rebuilt when the language changes, and each frame the
 * three texts are shown only while the CanvasGroup is interactable. An empty or unknown chapter
 * name yields an empty title with a logged error and a start day of zero.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using System;
using TMPro;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class ChapterMenuInfo : ManagedBehaviour
    {
        [SerializeField]
        [Chapter] private string _chapterName;

        [SerializeField] private TMP_Text _buttonText;
        [SerializeField] private TMP_Text _calendarMonthText;
        [SerializeField] private TMP_Text _calendarDateText;
        [Tooltip("Used for checking interactable state. Hides text if not interactable")]
        [SerializeField] private CanvasGroup _canvasGroup;
        
        protected override void OnStart()
        {
            base.OnStart();
            UpdateButton();
            UpdateCalendar();
            // Removing before adding keeps a single subscription if OnStart runs more than once.
            LocalisationService.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
            LocalisationService.Instance.OnLanguageUpdated.AddListener(LanguageUpdated);

        }

        private void LanguageUpdated()
        {
            // A destroyed menu stops listening instead of updating its texts.
            if (this == null)
            {
                LocalisationService.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
                return;
            }
            UpdateButton();
            UpdateCalendar();
        }

        private void Update()
        {
            if (_canvasGroup == null)
                return;
            bool interactable = _canvasGroup.interactable;
            _buttonText.gameObject.SetActive(interactable);
            _calendarDateText.gameObject.SetActive(interactable);
            _calendarMonthText.gameObject.SetActive(interactable);
        }

        private void UpdateButton()
        {
            _buttonText.text = GetChapterName();
        }

        private string GetChapterName()
        {
            if (!ValidChapter())
            {
                Log.Error("Chapter was invalid");
                return string.Empty;
            }

            // The title text is looked up with the chapter's localisation key, its name and the
            // "Title" field.
            var chapter = GameRules<MyChildRules>.Get<Chapter>(_chapterName, false);
            var localisationKey = chapter.LocalisationKey;
            return GameRules<MyChildRules>.GetLocalisedGameText<Chapter>(localisationKey, _chapterName, "Title");
        }

        private void UpdateCalendar()
        {
            // Chapter day 1 maps to this base date itself: a StartDay of 3 gives two days later,
            // and the fallback day 0 gives the day before the base date.
            DateTime baseDateTime = new DateTime(1951, 07, 19);
            int day = GetChapterStartDate();
            baseDateTime = baseDateTime.AddDays(day -1);
            _calendarDateText.text = baseDateTime.Day.ToString();
            _calendarDateText.color = baseDateTime.DayOfWeek == DayOfWeek.Sunday ? Color.red : Color.black;
            // The override list is keyed by chapter day number, not by date, and paints those days
            // red regardless of weekday.
            if (Calendar.RedOverrideDays.Contains(day))
                _calendarDateText.color = Color.red;
            _calendarMonthText.text = Calendar.GetMonthAbbrevText(baseDateTime, true);
        }

        private int GetChapterStartDate()
        {
            if (!ValidChapter())
                return 0;
            var chapter = GameRules<MyChildRules>.Get<Chapter>(_chapterName, false);
            return chapter.StartDay;
        }

        private bool ValidChapter()
        {
            if (string.IsNullOrEmpty(_chapterName))
            {
                return false;
            }
            if (!GameRules<MyChildRules>.Contains<Chapter>(_chapterName))
            {
                return false;
            }
            return true;
        }
    }
}
