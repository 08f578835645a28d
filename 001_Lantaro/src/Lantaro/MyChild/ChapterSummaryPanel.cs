/*
 * Runs the end-of-chapter summary. A stats view shows each of the player's choices with a
 * percentage, then two panels of up to three feedback questions follow, then a free-text form, and
 * each step reports to Unity Analytics. RunChapterEndSequence and EnableUserFeedbackForm both poll
 * the shared _hasInput flag once per frame. A button listener sets the flag and the coroutine
 * clears it, so only one should wait at a time. Stat percentages come from MyChildRules and are
 * overwritten from RemoteSettings whenever they update. PopulateChapterQuestions reuses cached
 * question views, and the first panel's button opens the second.
 */
using UnityEngine.Analytics;
using UnityEngine;
using TMPro;
using PRIBEVAN;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
    public class ChapterSummaryPanel : AbstractNamedPanel
    {
        public const string QuestionPrefabPath = "UI/Question";
        public const string FeedbackPanelPrefabPath = "UI/FeedbackPanel";
        public const string FeedbackTextInputPrefabPath = "UI/FeedbackTextInput";
        public const string ChoiceUIPrefab = "";
        /// <summary>
        /// Caps the questions PopulateChapterQuestions lays out: indices 0-2 go on _feedback1 and
        /// 3-5 on _feedback2.
        /// </summary>
        public const int MaxQuestions = 6;

        [Header("Chapter")]
        [SerializeField]
        string _chapterName;
        [SerializeField]
        int _chapter;
        [Header("Chapter")]
        [SerializeField]
        TextMeshProUGUI _chapterTitle;

        [SerializeField]
        FeedbackPanel _feedback1;
        [SerializeField]
        FeedbackPanel _feedback2;
        [SerializeField]
        StatisticsPanel _stats;
        [SerializeField]
        UserInputFeedbackPanel _userInputFeedbackPanel;
        /// <summary>
        /// Replaced with the stats grid's UserChoice children, inactive ones included, each time
        /// RunChapterEndSequence runs.
        /// </summary>
        [SerializeField]
        UserChoice[] _choices;

        /// <summary>
        /// Filled on the first PopulateChapterQuestions call, with the first panel's views and then
        /// the second's, so indices 0-2 and 3-5 line up with the panels. Cleared when the second
        /// panel is confirmed.
        /// </summary>
        [SerializeField]
        List<FeedbackQuestion> _questions = new List<FeedbackQuestion>();
        /// <summary>
        /// Shared wait flag: a button listener sets it to true, and the waiting coroutine resets it
        /// to false once its loop ends.
        /// </summary>
        bool _hasInput = false;

        // PUBLIC INTERFACE
        //-----------------------------------------------------------------
        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
            Game.RegisterByName(this);
        }

        protected override void OnStart()
        {
            base.OnStart();

            // When the service manager already reports FinishedPulse, the load-time setup runs
            // here instead of waiting for OnGameLoaded.
            if (Singleton<ServiceManager>.Instance.FinishedPulse)
            {
                OnGameLoadedInternal();
            }
        }

        //-----------------------------------------------------------------
        // Sets the panel back to respond once again
        void OnGameLoadedInternal()
        {
            // Hides the feedback form, both question panels and the stats view, with their
            // children, so no step is visible before its sequence enables it.
            _userInputFeedbackPanel.Disable();

            _feedback2.Disable();
            _feedback2.DisableChildren();

            _feedback1.Disable();
            _feedback1.DisableChildren();

            _stats.Disable();
            _stats.DisableChildren();

            // Subscribes, then applies once, so the current remote values are used at once and
            // later changes are picked up.
            RemoteSettings.Updated += HandleRemoteUpdate;
            HandleRemoteUpdate();
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            OnGameLoadedInternal();
        }

        void HandleRemoteUpdate()
        {
            // For every GameStat rule key, RemotePercentage takes the remote float stored under
            // the same key, or the stat's local Percentage when RemoteSettings has no such key.
            string[] keys = MyChildRules.Instance.GetKeys<GameStat>();
            for (int i = 0; i < keys.Length; ++i)
            {
                GameStat gameStat = MyChildRules.Get<GameStat>(keys[i]);
                gameStat.RemotePercentage = RemoteSettings.GetFloat(keys[i], gameStat.Percentage);
            }
        }

        // Clears all the UI
        public void Clear()
        {
            // Hides every choice row without resetting its slider or text.
            for (int i = 0; i < _choices.Length; ++i)
            {
                _choices[i].gameObject.SetActive(false);
            }
        }

        // Runs a scripted sequence through the end of a chapter
        public IEnumerator RunChapterEndSequence(Chapter chapter, bool hasFeedback = false)
        {
            // A missing stats view or grid ends the coroutine at once, without enabling the panel
            // or waiting for input.
            if (_stats == null)
            {
                Log.Error("Chapter", "Stats is null", this);
                yield break;
            }
            if (_stats.GridObject == null)
            {
                Log.Error("Chapter", "Stats GridObject is null", this);
                yield break;
            }

            // Fills all the children of the component
            _choices = _stats.GridObject.GetComponentsInChildren<UserChoice>(true);
            // With no UserChoice components in the grid there is nothing to fill, so the sequence
            // stops here.
            if (_choices.IsNullOrEmpty())
            {
                Log.Error("Chapter", "Stats has no choices", this);
                yield break;
            }

            // Reset chapter login inputs
            for (int i = 0; i < _choices.Length; ++i)
            {
                // could be less than 3
                if (!chapter.UserChoices.ExistsAt(i))
                    continue;

                // Each row index maps to a flag name in chapter.UserChoices. The flag's boolean
                // value, defaulting to false, says whether the positive option was chosen.
                string loginFlag = chapter.UserChoices[i];
                bool chosePositive = GlobalProperties.Get(loginFlag, false);
                // Starts at the midpoint so a row with no usable stat still shows a neutral
                // slider.
                _choices[i].Slider.value = 0.5f;

                // Sliders are read only unless feedback is being gathered
                if (!hasFeedback)
                {
                    _choices[i].Slider.interactable = false;
                }

                string statsName = GameStat.GetRuleName(chapter.Name, i);
                // Placeholder label used when no stat exists for this row.
                string textPercentage = "x%";

                if (!string.IsNullOrEmpty(statsName) && MyChildRules.Contains<GameStat>(statsName))
                {
                    var gameStat = MyChildRules.Get<GameStat>(statsName);
                    float percentage = gameStat.RemotePercentage;
                    // The stored percentage belongs to the positive choice, so a negative choice
                    // shows its complement: 37.5 becomes 62.5.
                    if (!chosePositive) { percentage = 100 - percentage; }
                    // Rounds to one decimal for the label, so 62.46 becomes 62.5. Clamping keeps
                    // the shown value within 0 to 100.
                    float result = (float)Math.Round(percentage, 1);
                    textPercentage = Mathf.Clamp(result, 0, 100).ToString();

                    // Sliders use a 0..1 scale
                    float percentageSlider = (float)Math.Round(percentage * 0.01f, 2);
                    // Example: 62.46 * 0.01 = 0.6246 rounds to 0.62. The clamp keeps values above
                    // 100 or below 0 within the slider's range.
                    float percentageSliderClamped = Mathf.Clamp(percentageSlider, 0, 1);

                    _choices[i].Slider.value = percentageSliderClamped;
                }
                else
                {
                    Log.Error("GameStat", $"Unable to use game stat for: {chapter.Name} choice: {i}", this);
                }

                string questionText = string.Empty;
                if (chosePositive)
                {
                    // Text comes from the positive or negative list at the same index, through
                    // DialogueService with a generated key. Both lists need an entry at every
                    // index UserChoices has.
                    questionText = DialogueService.Instance.GetGameData(chapter.PositiveUserChoices[i], $"ChapterRules_{chapter.Name}PositiveUserChoices_{i}");
                }
                else
                {
                    questionText = DialogueService.Instance.GetGameData(chapter.NegativeUserChoices[i], $"ChapterRules_{chapter.Name}NegativeUserChoices_{i}");
                }

                // Replace with percentage of chapter completie if a replacement issue
                if (questionText.Contains("{"))
                {
                    // Text with a format placeholder receives the percentage plus a percent sign,
                    // so "{0} agreed" with 62.5 becomes "62.5% agreed".
                    _choices[i].Question.text = string.Format(questionText, textPercentage + "%");
                }
                else
                {
                    _choices[i].Question.text = questionText;
                }

                // All possible choices have been filled at this point, we want to display it on screen
                _choices[i].gameObject.SetActive(true);
            }

            // Each property defaults to 0 when unset. UpdateStats takes them in green, red, yellow
            // order.
            float red = GlobalProperties.Get("Authoritative", 0f);
            float yellow = GlobalProperties.Get("Open", 0f);
            float green = GlobalProperties.Get("Hopeful", 0f);

            _stats.UpdateStats(green, red, yellow);
            // The listener only raises the flag. All listeners are removed after the wait, so
            // repeated runs do not stack handlers.
            _stats.Button.onClick.AddListener(() =>
            {
                _hasInput = true;
            });

            SetEnabled(true);
            _stats.Enable();

            // Yields one frame at a time until the stats button is clicked. The flag is then reset
            // so the next wait starts false.
            while (!_hasInput)
            {
                yield return null;
            }
            _hasInput = false;

            _stats.Button.onClick.RemoveAllListeners();
            _stats.Disable();

            // Analytics are sent only after the player confirms: first the panel's three style
            // values, then each choice flag.
            DispatchChapterParentingStyle(chapter, _stats);
            DispatchUserChoices(chapter, _stats);

            // Clears every row so the next chapter does not briefly show this chapter's values.
            foreach (UserChoice choice in _choices)
            {
                choice.Slider.value = 0;
                choice.Question.text = string.Empty;
            }

            // When feedback is being gathered the panel is left enabled; otherwise it hides here.
            if (!hasFeedback)
            {
                Disable();
            }
        }

        // Shows the feedback form after a chapter end, and records a users response to it
        public IEnumerator EnableUserFeedbackForm(Chapter chapter)
        {
            // Stores the chapter's name and order; DispatchChapterFeedback later uses _chapterName
            // for its event name.
            _chapterName = chapter.Name;
            _chapter = chapter.Order;
            if (_chapterTitle != null)
            {
                string locKey = MyChildRules.Get<Chapter>(_chapterName).LocalisationKey;
                _chapterTitle.text = MyChildRules.GetLocalisedGameText<Chapter>(locKey, _chapterName, "Title");
            }

            _userInputFeedbackPanel.Enable();
            // Drops earlier listeners so a click sends feedback only for the current chapter.
            _userInputFeedbackPanel.Button.onClick.RemoveAllListeners();
            _userInputFeedbackPanel.Button.onClick.AddListener(() =>
            {
                // Sends the text, empties and hides the form, then releases the wait loop below.
                DispatchChapterFeedback(chapter, _userInputFeedbackPanel);
                _userInputFeedbackPanel.Clear();
                _userInputFeedbackPanel.Disable();
                _hasInput = true;
            });

            while (!_hasInput)
            {
                yield return null;
            }

            _hasInput = false;
        }

        public void PopulateChapterQuestions(Chapter chapter)
        {
            _chapterName = chapter.Name;
            _chapter = chapter.Order;
            if (_chapterTitle != null)
            {
                string locKey = MyChildRules.Get<Chapter>(_chapterName).LocalisationKey;
                _chapterTitle.text = MyChildRules.GetLocalisedGameText<Chapter>(locKey, _chapterName, "Title");
            }

            // Cache our questions for the chapter if need be
            if (_questions.IsEnumerableNullOrEmpty())
            {
                // Only the first panel's questions are activated now. The second panel's are
                // activated in the first button's listener, when that panel opens.
                var questions = _feedback1.GridObject.GetComponentsInChildren<FeedbackQuestion>(true);
                foreach (FeedbackQuestion question in questions)
                {
                    question.gameObject.SetActive(true);
                }
                _questions.AddRange(questions);

                var questions2 = _feedback2.GridObject.GetComponentsInChildren<FeedbackQuestion>(true);
                _questions.AddRange(questions2);
            }

            // Setup questions
            int num1 = chapter.UserQuestions.Count;
            // Only the max-range count is checked against the question count. SetupFeedbackPanel
            // also indexes the min-range list, so all three lists need at least num1 entries.
            int num2 = chapter.UserQuestionsMaxAnswerRange.Count;
            PRIBEVAN.Log.ErrorIf("Chapter", num1 != num2, "Number of choices and text were out of synch. Expected: " + num1, this);

            // Example: a chapter with 8 questions logs an error and shows only the first 6.
            if (num1 > MaxQuestions)
            {
                PRIBEVAN.Log.Error("Chapter", "Too many questions to display: " + num1, this);
                num1 = MaxQuestions;
            }

            // Initially show the feedback panel
            _feedback1.Enable();

            // The button listener is replaced on every pass, so each panel ends with exactly one
            // handler, capturing this chapter.
            for (int i = 0; i < num1; ++i)
            {
                if (i < 3)
                {
                    // We want to set it up
                    SetupFeedbackPanel(_feedback1, _questions, chapter, i);

                    _feedback1.Button.onClick.RemoveAllListeners();
                    _feedback1.Button.onClick.AddListener(() =>
                    {
                        // Reports answers 0-2, hides the first panel, then shows the second and
                        // activates its questions.
                        DispatchChapterAnalytics(chapter, _feedback1, _questions, 0);
                        _feedback1.DisableChildren();
                        _feedback1.Disable();

                        _feedback2.Enable();
                        var questions = _feedback2.GridObject.GetComponentsInChildren<FeedbackQuestion>(true);
                        foreach (FeedbackQuestion question in questions)
                        {
                            question.gameObject.SetActive(true);
                        }
                    });
                }
                else if (i < 6)
                {
                    // We want to set it up
                    SetupFeedbackPanel(_feedback2, _questions, chapter, i);

                    // Use ok to set the next
                    _feedback2.Button.onClick.RemoveAllListeners();
                    _feedback2.Button.onClick.AddListener(() =>
                    {
                        // Reports answers 3-5 and empties the cache, so the next call gathers the
                        // views again. Then it hides the whole summary panel.
                        DispatchChapterAnalytics(chapter, _feedback2, _questions, 3);
                        _feedback2.DisableChildren();
                        _feedback2.Disable();

                        _questions.Clear();

                        // Fade out chapter summary panel
                        Disable();
                    });
                }
                else
                {
                    PRIBEVAN.Log.Error("Unexpected amount of questions: " + i, null);
                }
            }
        }

        public bool IsOpen
        {
            get
            {
                // Counts the panel as open while its canvas group is visible at all, even partly
                // faded.
                return CanvasGroup.alpha > 0;
            }
        }

        //-----------------------------------------------------------------
        // PRIVATE IMPLEMENTATION
        //-----------------------------------------------------------------
        FeedbackQuestion SetupFeedbackPanel(FeedbackPanel panel, List<FeedbackQuestion> questions, Chapter chapter, int index)
        {
            // Fills the cached view at this index with the question text and its max and min
            // labels. The cache must already hold that index.
            var child = questions[index];
            string question = chapter.UserQuestions[index];
            string max = chapter.UserQuestionsMaxAnswerRange[index];
            string min =  chapter.UserQuestionsMinAnswerRange[index];

            child.Question.text = question;
            child.UpperBound.text = max;
            child.LowerBound.text = min;

            return child;
        }

        // Creates a feedback question view
        FeedbackQuestion SetupFeedbackPanel(FeedbackPanel panel, Chapter chapter, int index)
        {
            // This overload builds a new view from the Question prefab under the panel's grid
            // instead of reusing a cached one.
            Transform child = panel.GridObject.InstantiatePrefab(QuestionPrefabPath);
            child.transform.parent = panel.GridObject;
            FeedbackQuestion feedbackQuestion = child.GetComponent<FeedbackQuestion>();

            string question = chapter.UserQuestions[index];
            string max = chapter.UserQuestionsMaxAnswerRange[index];
            string min = chapter.UserQuestionsMinAnswerRange[index];

            feedbackQuestion.Question.text = question;
            feedbackQuestion.UpperBound.text = max;
            feedbackQuestion.LowerBound.text = min;

            return feedbackQuestion;
        }

        void DispatchChapterAnalytics(Chapter chaper, FeedbackPanel panel, List<FeedbackQuestion> answers, int startingIndex)
        {
            // Reads up to three consecutive answers from the starting index, as a panel can hold
            // fewer. Slider values from 0 to 1 become 0 to 10, so 0.46 becomes 5. Two questions
            // with the same text would collide on the same key.
            Dictionary<string, object> data = new Dictionary<string, object>();
            for (int i = startingIndex; i < startingIndex + 3 && i < answers.Count; i++)
                data.Add(answers[i].Question.text, Mathf.RoundToInt(answers[i].Slider.value * 10));
            // Both question panels post under the same event name, the chapter name followed by
            // "End".
            Analytics.CustomEvent(chaper.Name + "End", data);
        }

        void DispatchChapterFeedback(Chapter chapter, UserInputFeedbackPanel panel)
        {
            // Sends the typed text under the key "Text" in an event named after _chapterName,
            // which EnableUserFeedbackForm sets.
            Dictionary<string, object> data = new Dictionary<string, object>{
                { "Text", _userInputFeedbackPanel.InputField.text }
            };

            Analytics.CustomEvent(_chapterName + "FeedbackText", data);
        }

        void DispatchChapterParentingStyle(Chapter chapter, StatisticsPanel panel)
        {
            // Keys carry the chapter name as a prefix, so a chapter named Intro yields
            // "Intro.Supportive".
            Dictionary<string, object> data = new Dictionary<string, object>{
                { chapter.Name +".Supportive", panel.SupportiveValue },
                { chapter.Name +".Protective", panel.ProtectiveValue },
                { chapter.Name +".Informative", panel.InformativeValue },
            };

            Analytics.CustomEvent(chapter.Name + "Stats", data);
        }

        void DispatchUserChoices(Chapter chapter, StatisticsPanel panel)
        {
            // A chapter can have fewer than three choices.
            Dictionary<string, object> data = new Dictionary<string, object>();
            // Each key is the chapter name, a dot, and the flag name. Its value is the flag's
            // boolean, defaulting to false. A duplicate flag name would make Dictionary.Add throw.
            foreach (string choice in chapter.UserChoices)
                data.Add(chapter.Name +"."+ choice, GlobalProperties.Get(choice, false));

            Analytics.CustomEvent(chapter.Name + "UserChoices", data);
        }
    }
}
