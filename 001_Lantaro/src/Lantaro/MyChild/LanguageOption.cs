/*
 * A language-picker entry that labels itself with a native-script name for the listed languages
 * and subscribes to the localisation service's language-updated event. Each update toggles its
 * border on only when the service's current language equals LanguageName. Selecting the entry asks
 * the service to switch to LanguageName. LoadFlag fills the flag image from Resources, and
 * OnDestroy unsubscribes and unloads that sprite.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class LanguageOption : ManagedBehaviour
    {
        /// <summary>
        /// Must match the service's Language value exactly for the border to show, and must match a
        /// switch case to get a label.
        /// </summary>
        public string LanguageName;
        [SerializeField]
        Image _flagImage;
        [SerializeField]
        Image _borderImage;
        [SerializeField]
        TextMeshProLocalisationListener _flagText;

        protected override void OnStart()
        {
            // The border is not set here, so it keeps its scene state until the event fires or
            // UpdateBorder is called.
            Singleton<LocalisationService>.Instance.OnLanguageUpdated.AddListener(OnLanguageUpdated);
            // A name with no case leaves the label text as it was.
            switch (LanguageName)
            {
                case "English":
                    _flagText.TextMeshGUI.text = "English";
                    break;
                case "Norwegian":
                    _flagText.TextMeshGUI.text = "Norsk";
                    break;
                case "German":
                    _flagText.TextMeshGUI.text = "Deutsch";
                    break;
                case "Chinese":
                    _flagText.TextMeshGUI.text = "简体中文";
                    break;
                case "Chinese-TW":
                    _flagText.TextMeshGUI.text = "繁體中文";
                    break;
                case "Korean":
                    _flagText.TextMeshGUI.text = "한글";
                    break;
                case "Japanese":
                    _flagText.TextMeshGUI.text = "日本語";
                    break;
                case "Portuguese":
                    _flagText.TextMeshGUI.text = "Português";
                    break;
                case "Spanish":
                    _flagText.TextMeshGUI.text = "Español";
                    break;
                case "Indonesian":
                    _flagText.TextMeshGUI.text = "Indonesian";
                    break;
                case "Italian":
                    _flagText.TextMeshGUI.text = "Italian";
                    break;
                case "Russian":
                    _flagText.TextMeshGUI.text = "Russian";
                    break;
            }
        }
        private void OnLanguageUpdated()
        {
            UpdateBorder();
        }


        public void UpdateBorder()
        {
            if (Singleton<LocalisationService>.Instance.Language == LanguageName)
                _borderImage.enabled = true;
            else
                _borderImage.enabled = false;
        }

        public void LoadFlag(string resourcePath)
        {
            // Resources.Load returns null when no sprite exists at the path, which clears the flag
            // image.
            Sprite sprite = Resources.Load<Sprite>(resourcePath);
            _flagImage.sprite = sprite;
        }
        public void SelectLanguage()
        {
            if (string.IsNullOrEmpty(LanguageName))
            {
                throw new System.NullReferenceException("Null or empty {LanguageName} in LanguageOption");
            }
            // The border refresh happens through OnLanguageUpdated, not in this method.
            Singleton<LocalisationService>.Instance.ChangeLanguagePrebuilt(LanguageName);
        }

        void OnDestroy()
        {
            // Unsubscribing stops the service from calling back into a destroyed object.
            Singleton<LocalisationService>.Instance.OnLanguageUpdated.RemoveListener(OnLanguageUpdated);
            Resources.UnloadAsset(_flagImage.sprite);
            // Clearing the reference keeps the image from pointing at the unloaded asset.
            _flagImage.sprite = null;
        }
    }
}
