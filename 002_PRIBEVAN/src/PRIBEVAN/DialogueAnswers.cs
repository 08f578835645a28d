/*
 * Shows a list of dialogue options as on-screen answers and passes the player's pick on to the
 * dialogue service. SetActiveAnswers hides every answer and stores the options. It then fills and
 * shows either the lone single-answer slot, when there is exactly one option, or the first slots
 * of the multiple-answer array. Each label comes from DialogueService.GetGameData for that option.
 * The stored options are read again whenever the localisation service raises its language event,
 * so the labels follow the current language. SelectAnswer hands the index straight to
 * DialogueService.SelectedOption.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Log = PRIBEVAN.Log;

namespace PRIBEVAN
{
    public class DialogueAnswers : ManagedBehaviour
    {
        /// <summary>
        /// Only checked for null in OnAwake and filled in by Reset; no other member here reads it.
        /// </summary>
        [SerializeField]
        CanvasGroup _canvasGroup;

        [SerializeField]
        DialogueAnswer _singleAnswer;
        [SerializeField, FormerlySerializedAs("_answers")]
        DialogueAnswer[] _multipleAnswers;

        /// <summary>
        /// Count of the options last passed to SetActiveAnswers; a value of 1 picks the single
        /// slot, both when showing answers and when relabelling them.
        /// </summary>
        [SerializeField]
        int _availableAnswers;
        /// <summary>
        /// Holds the caller's own list rather than a copy, so later changes to that list show up on
        /// the next language change.
        /// </summary>
        List<Dialogue.Option> _options = new List<Dialogue.Option>();

        protected override void OnAwake()
        {
            // Only logs the problem; setup carries on regardless.
            if (_singleAnswer == null || _multipleAnswers == null || _canvasGroup == null)
            {
                Log.Error("Dialogue", "DialogueAnswers is not set up properly, will be unable to function correctly");
            }

            DisableAllAnswers();
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Removing before adding keeps the listener registered just once if OnStart runs more
            // than once.
            Singleton<LocalisationService>.Instance.OnLanguageUpdated.RemoveListener(OnLanguageChanged);
            Singleton<LocalisationService>.Instance.OnLanguageUpdated.AddListener(OnLanguageChanged);
        }

        void OnDestroy()
        {
            Singleton<LocalisationService>.Instance.OnLanguageUpdated.RemoveListener(OnLanguageChanged);
        }

        void Reset()
        {
            // Editor Reset fills in the canvas group from this object or one of its parents.
            _canvasGroup = GetComponentInParent<CanvasGroup>();
        }

        public void SetActiveAnswers(List<Dialogue.Option> options)
        {
            DisableAllAnswers();

            _availableAnswers = options.Count;
            _options = options;
            // Zero options also take the multiple branch, where the loop does nothing and every
            // answer stays hidden.
            if (_availableAnswers == 1)
            {
                SetActiveAnswerSingle(_options[0]);
            }
            else
            {
                SetActiveAnswerMultiple(_options);
            }
        }

        public void DisableAllAnswers()
        {
            _singleAnswer.GameObject.SetActive(false);
            for (int i = 0; i < _multipleAnswers.Length; i++)
            {
                _multipleAnswers[i].GameObject.SetActive(false);
            }
        }

        void SetActiveAnswerSingle(Dialogue.Option option)
        {
            UpdateLanguageSingle(option);
            _singleAnswer.GameObject.SetActive(true);
        }

        void SetActiveAnswerMultiple(List<Dialogue.Option> options)
        {
            UpdateLanguageMultiple(options);
            for (int i = 0; i < options.Count; i++)
            {
                // Options beyond the slot count are dropped: five options with three slots shows
                // three answers.
                if(i >= _multipleAnswers.Length)
                {
                    return;
                }
                _multipleAnswers[i].GameObject.SetActive(true);
            }
        }

        public void OnLanguageChanged()
        {
            // Before any SetActiveAnswers call the list is empty, so a language change does
            // nothing.
            if(_options.IsNullOrEmpty())
            {
                return;
            }

            if(_availableAnswers == 1)
            {
                UpdateLanguageSingle(_options[0]);
            }
            else
            {
                UpdateLanguageMultiple(_options);
            }
        }

        void UpdateLanguageSingle(Dialogue.Option option)
        {
            _singleAnswer.TextBox.text = Singleton<DialogueService>.Instance.GetGameData(option.text, option.key);
        }

        void UpdateLanguageMultiple(List<Dialogue.Option> options)
        {
            for (int i = 0; i < options.Count; i++)
            {
                if (i >= _multipleAnswers.Length)
                {
                    return;
                }
                _multipleAnswers[i].TextBox.text = Singleton<DialogueService>.Instance.GetGameData(options[i].text, options[i].key);
            }
        }

        public void SelectAnswer(int answer)
        {
            // An out-of-range value is only logged; the index is still passed on to the service.
            if(answer > _availableAnswers)
            {
                Log.Error("Dialogue", "Dialogue answer was not a valid answer under this component's gameobject. Selected answer index was : " + answer);
            }
            Singleton<DialogueService>.Instance.SelectedOption(answer);
        }
    }
}
