/*
 * Cycles the game's current localisation language through the configured language keys and shows
 * that language's flag. The keys are read once from the framework rules and cached. Each action
 * first re-reads the service's current language to find its position, so the wheel stays correct
 * if the language was changed elsewhere. Previous and Next compute a wrapped index, and
 * ChangeLanguage applies it through the localisation service. The cached language and the flag are
 * then refreshed from the result.
 */
using PRIBEVAN;
using PRIBEVAN.Localisation;
using PRIBEVAN.Storage;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class LanguageWheel : ManagedBehaviour
    {
        string _currentLanguageName;
        ILocalisationLanguage _currentLanguage;
        List<string> _localisationKeys;

        int _currentLanguageIndex;
        int _newLanguageIndex;

        /// <summary>
        /// Filled on first access and kept, so keys added to the rules later are not seen; the list
        /// order is the wheel order.
        /// </summary>
        private List<string> localisationKeys
        {
            get
            {
                if (_localisationKeys == null)
                {
                    _localisationKeys = new List<string>(GameRules<FrameworkRules>.Instance.GetKeys<ILocalisationLanguage>());
                }

                return _localisationKeys;
            }
        }

        [SerializeField]
        Image _flagImage;

        protected override void OnStart()
        {
            base.OnStart();

            UpdateValues();
        }

        public void UpdateValues()
        {
            UpdateLocalVariables();
            UpdateFlag();
        }

        public void PreviousLanguage()
        {
            UpdateLocalVariables();
            _newLanguageIndex = _currentLanguageIndex - 1;

            // Wraps below zero to the last key: with 3 keys, index 0 gives -1 and becomes 2. An
            // unfound current language (index -1) gives -2 and also ends at the last key.
            if (_newLanguageIndex < 0)
            {
                _newLanguageIndex = localisationKeys.Count - 1;
            }

            ChangeLanguage();
        }

        public void NextLanguage()
        {
            UpdateLocalVariables();
            // Modulo wraps past the end: with 3 keys, index 2 gives 3 % 3 = 0. An unfound language
            // (-1) goes to the first key.
            _newLanguageIndex = (_currentLanguageIndex + 1) % localisationKeys.Count;

            ChangeLanguage();
        }

        void ChangeLanguage()
        {
            string languageKey = localisationKeys[_newLanguageIndex];

            LocalisationService.Instance.ChangeLanguagePrebuilt(languageKey);

            // Re-read from the service rather than taken from _newLanguageIndex, so the wheel
            // shows the language the service actually applied.
            UpdateLocalVariables();
            UpdateFlag();
        }

        private void UpdateLocalVariables()
        {
            _currentLanguageName = LocalisationService.Instance.Language;
            _currentLanguageIndex = localisationKeys.IndexOf(_currentLanguageName);

            if (_currentLanguageIndex == -1)
            {
                Log.Error(LogCategories.Localisation, "LanguageSelection is unable to find language \"" + _currentLanguageName + "\" in LocalisationKeys: " + string.Join(",", localisationKeys.ToArray()));
                return;
            }

            _currentLanguage = GameRules<FrameworkRules>.Get<ILocalisationLanguage>(_currentLanguageName);
        }

        private void UpdateFlag()
        {
            if (_currentLanguage == null)
            {
                Log.Error(LogCategories.Localisation, "Unable to update flag, ILocalisationLanguage is null for language key \"" + _currentLanguageName + "\"");
                return;
            }

            string flagResourcePath = _currentLanguage.GetFlagResourcePath();

            if (string.IsNullOrEmpty(flagResourcePath))
            {
                Log.Error(LogCategories.Localisation, "Unable to change to flag for language " + _currentLanguage.Name + ", resource path is null or empty");
                return;
            }

            Sprite flagSprite = Resources.Load<Sprite>(flagResourcePath);

            _flagImage.sprite = flagSprite;
        }
    }
}
