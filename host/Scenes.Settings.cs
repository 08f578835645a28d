/*
 * Builds the settings side of the first scene in code. BuildOptions first points the localisation
 * and asset bundle services at one shared screen transform and gives them their screens as
 * prefabs, then assembles the options menu. It wires the open, confirm and back buttons around the
 * language handler and the sound hookup, then builds the chapter info and purchase parts. Prefabs
 * come from Prefab: an inactive object is filled by a build callback and registered under
 * "Host/Prefabs/". Every Label shares one lazily created font. The services must already sit under
 * the services object, and the chapter menu must already be a direct child of the canvas.
 */
using Lantaro.MyChild;
using PRIBEVAN;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace LantaroHost
{
    /// <summary>
    /// The settings part of the first scene: the screens the localisation and asset bundle services show
    /// (prefabs), and the options menu: the language wheel and list, download and confirm of the chosen
    /// language, localised labels, and the music and sound sliders.
    /// </summary>
    public sealed partial class Scenes
    {
        public const string OptionsMenu = "OptionsMenu";

        /// <summary>Where the services' screens (downloading, no internet, update, switching language) appear.</summary>
        public Transform ScreenCanvas { get; private set; }

        Menu BuildOptions(GameObject services, GameObject canvas, Menu start, GameObject startButtons)
        {
            // A fresh root object that is not parented to the canvas; both services get the same
            // transform, so all their screens share it. Each call replaces the property with a new
            // one.
            ScreenCanvas = new GameObject("ScreenCanvas").transform;
            // Passing true includes inactive children, so the service is found even while its
            // object is switched off.
            var localisation = services.GetComponentInChildren<LocalisationService>(true);
            Inspector.Set(localisation, "_targetCanvas", ScreenCanvas);
            Inspector.Set(localisation, "_switchingLanguagePrefab", Prefab("SwitchingLanguage"));
            var bundles = services.GetComponentInChildren<AssetBundleService>(true);
            Inspector.Set(bundles, "_targetCanvas", ScreenCanvas);
            Inspector.Set(bundles, "downloadingPrefab", DownloadingScreen());
            Inspector.Set(bundles, "_noInternetPrefab", NoInternetScreen());
            // The two update screens differ only in name and skip flag: "UpdateAvailable" gets a
            // SkipUpdateButton, and "MandatoryUpdateAvailable" (canSkip false) has only the
            // download button.
            Inspector.Set(bundles, "_updateAvailablePrefab", UpdateScreen("UpdateAvailable", true));
            Inspector.Set(bundles, "_mandatoryUpdateAvailablePrefab", UpdateScreen("MandatoryUpdateAvailable", false));

            var options = AddMenu(canvas, OptionsMenu);
            var go = options.gameObject;
            // "Options" is only the starting text; the listener with key "Menu_Options" replaces
            // it and sets the font.
            Label(go, "OptionsTitle", "Options", "Menu_Options");

            // The language handler remembers the language when the options open; back without a
            // confirmed change returns to it.
            var languageHandler = Child(go, "LanguageHandler");
            languageHandler.AddComponent<CanvasGroup>();
            var handler = languageHandler.AddComponent<OptionsLanguageHandler>();
            // The reset component lives on the same object as the handler it is given, so both
            // share the language handler's CanvasGroup object.
            Inspector.Set(languageHandler.AddComponent<ResetLanguageAndWaitForCompletion>(), "_languageHandlerToReset", handler);
            var open = Button<ChangeMenu>(startButtons, "OptionsButton");
            Inspector.Set(open, "_menu", options);
            open.GetComponent<Button>().onClick.AddPersistentListener(handler.StoreCurrentLanguage);

            var wheel = Child(go, "LanguageWheel").AddComponent<LanguageWheel>();
            Inspector.Set(wheel, "_flagImage", wheel.gameObject.AddComponent<Image>());
            Button(go, "PreviousLanguageButton", wheel.PreviousLanguage);
            Button(go, "NextLanguageButton", wheel.NextLanguage);

            var list = Child(go, "LanguageList").AddComponent<LanguageSelectionPopulater>();
            // Building the option prefab here also registers it as "Host/Prefabs/LanguageOption".
            list.SpawnablePrefab = LanguageOptionPrefab();

            var selection = Child(go, "LanguageSelection").AddComponent<LanguageSelection>();
            selection._confirmButton = Button(selection.gameObject, "ConfirmLanguageButton", selection.ConfirmLanguage);
            // Confirming stores the new language as well, so a later back returns to the confirmed
            // language rather than to the one stored when the options opened.
            selection._confirmButton.onClick.AddPersistentListener(handler.StoreCurrentLanguage);
            selection._downloadButton = Button(selection.gameObject, "DownloadLanguageButton", selection.DownloadLanguage);

            // Sound: the sliders set the volumes, the save button keeps them.
            var sound = Child(go, "SoundOptions");
            var hookup = sound.AddComponent<OptionsAudioHookup>();
            hookup._musicSlider = Child(sound, "MusicSlider").AddComponent<SliderExtended>();
            hookup._sfxSlider = Child(sound, "SFXSlider").AddComponent<SliderExtended>();
            // The slider listeners change the volumes at once; keeping them is a separate step
            // through SaveVolume.
            hookup._musicSlider.onValueChanged.AddPersistentListener(hookup.SetMusicAudio);
            hookup._sfxSlider.onValueChanged.AddPersistentListener(hookup.SetSFXAudio);
            Button(sound, "SaveSoundButton", hookup.SaveVolume);

            // Back: with changed sliders the save dialog asks first; otherwise back to the start menu.
            var confirmObject = Child(go, "SaveChangesDialog");
            confirmObject.AddComponent<CanvasGroup>();
            var confirm = confirmObject.AddComponent<ConfirmSaveChange>();
            confirm.QuitPanel_2 = languageHandler;
            var backButton = Child(go, "BackFromOptionsButton");
            var back = backButton.AddComponent<ChangeMenu>();
            Inspector.Set(back, "_menu", start);
            var saveSetting = backButton.AddComponent<SaveSettingConfirm>();
            // The click only runs MainMenuSaveChange; the ChangeMenu on the same object is not a
            // listener here but is handed over as backMainMenu, so leaving the menu goes through
            // the save check.
            backButton.AddComponent<Button>().onClick.AddPersistentListener(saveSetting.MainMenuSaveChange);
            saveSetting.SaveSetting = confirmObject;
            saveSetting.musicSlider = hookup._musicSlider.gameObject;
            saveSetting.SFXSlider = hookup._sfxSlider.gameObject;
            saveSetting.QuitPanel_2 = languageHandler;
            saveSetting.backMainMenu = back;
            hookup.saveSettingConfirm = saveSetting;
            var restore = confirmObject.AddComponent<RestoreMusicSFXValue>();
            restore.music = hookup._musicSlider;
            restore.SFX = hookup._sfxSlider;
            restore.saveSettingConfirm = saveSetting;
            // Listeners run in the order added: save the volumes, hide the dialog, then go back to
            // the start menu.
            var keep = Button(confirmObject, "KeepChangesButton", hookup.SaveVolume);
            keep.onClick.AddPersistentListener(confirm.HideSaveSetting);
            keep.onClick.AddPersistentListener(back.Run);
            // Discard first restores the slider values, then hides the dialog and cancels the
            // change, and only then leaves, so the menu is left with the earlier volumes.
            var discard = Button(confirmObject, "DiscardChangesButton", restore.ResetValue);
            discard.onClick.AddPersistentListener(confirm.HideSaveSetting);
            discard.onClick.AddPersistentListener(saveSetting.CancelChange);
            discard.onClick.AddPersistentListener(back.Run);
            // Find searches direct children only; if the chapter menu is not yet under the canvas
            // it returns null and reading gameObject throws.
            BuildChapterInfo(canvas.transform.Find(ChapterMenu).gameObject);
            BuildPurchase(canvas, startButtons);
            return options;
        }

        /// <summary>
        /// A text with a localisation listener on the key (it sets the text and the font). Without a key the
        /// code sets the text: the listener is switched off (it only hands out the text) and a font listener
        /// follows the language.
        /// </summary>
        static TextMeshProLocalisationListener Label(GameObject parent, string name, string text, string key)
        {
            var go = Child(parent, name);
            var tmp = go.AddComponent<TextMeshProUGUI>();
            // The text and the shared font are set before the listener is added, so the label
            // shows something even before localisation runs.
            tmp.text = text;
            tmp.font = Font;
            var label = go.AddComponent<TextMeshProLocalisationListener>();
            // Only null takes the other branch; an empty string is still stored as a key.
            // LanguageOptionPrefab's FlagText passes null.
            if (key != null) Inspector.Set(label, "_localisationKey", key);
            else
            {
                label.enabled = false;
                go.AddComponent<TextMeshProLocalisationFontListener>();
            }
            return label;
        }

        /// <summary>The menus' font (a placeholder asset, as the art is missing).</summary>
        static TMP_FontAsset s_font;
        static TMP_FontAsset Font
        {
            get
            {
                // Unity's equality also treats a destroyed asset as null, so the font is recreated
                // in that case; otherwise every label gets the same instance.
                if (s_font == null)
                {
                    s_font = ScriptableObject.CreateInstance<TMP_FontAsset>();
                    s_font.name = "Stanberry SDF";
                }
                return s_font;
            }
        }

        /// <summary>An object built in code and made a prefab (an asset the code instantiates).</summary>
        static GameObject Prefab(string name, System.Action<GameObject> build = null)
        {
            var go = Inactive(name);
            // The build callback fills the object while it is still inactive, so the components it
            // adds do not run Awake before the prefab is registered.
            if (build != null) build(go);
            Resources.Register("Host/Prefabs/" + name, go);
            return go;
        }

        static GameObject LanguageOptionPrefab()
        {
            return Prefab("LanguageOption", go =>
            {
                var option = go.AddComponent<LanguageOption>();
                Inspector.Set(option, "_flagImage", go.AddComponent<Image>());
                Inspector.Set(option, "_borderImage", Child(go, "Border").AddComponent<Image>());
                Inspector.Set(option, "_flagText", Label(go, "FlagText", "", null));
                // Clicking anywhere on the option selects its language; the flag text comes from a
                // label with no key that the code sets.
                go.AddComponent<Button>().onClick.AddPersistentListener(option.SelectLanguage);
            });
        }

        static GameObject DownloadingScreen()
        {
            return Prefab("Downloading", go =>
            {
                var display = go.AddComponent<DownloadDisplay>();
                display.slider = Child(go, "Progress").AddComponent<Slider>();
                display.numSliders = Child(go, "Files").AddComponent<TextMeshProUGUI>();
                // Cancel is the only button on the downloading screen; progress goes to the slider
                // and the file count to the text.
                Button(go, "CancelDownloadButton", display.CancelDownload);
            });
        }

        static GameObject NoInternetScreen()
        {
            return Prefab("NoInternet", go =>
            {
                var display = go.AddComponent<DownloadErrorDisplay>();
                Inspector.Set(display, "_errorCodeHeaderGameobject", Child(go, "ErrorHeader"));
                Inspector.Set(display, "_errorCodeText", Child(go, "ErrorText").AddComponent<TextMeshProUGUI>());
                // The OK button gets no listener here.
                Child(go, "NoInternetOkButton").AddComponent<Button>();
            });
        }

        static GameObject UpdateScreen(string name, bool canSkip)
        {
            return Prefab(name, go =>
            {
                var download = go.AddComponent<DownloadUpdateForLanguage>();
                Button(go, "DownloadUpdateButton", download.DownloadUpdateForChosenLanguage);
                if (canSkip) Button(go, "SkipUpdateButton", download.SkipDownload);
            });
        }
    }
}
