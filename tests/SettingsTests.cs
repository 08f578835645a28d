using System;
using System.IO;
using System.Linq;
using Lantaro.MyChild;
using LantaroHost;
using PRIBEVAN;
using TMPro;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The settings: each test boots the game through the host and uses the options menu as a
/// user does (clicks, and drags of the sliders).
/// </summary>
public class SettingsTests
{
    static TextMeshProUGUI Text(string name)
    {
        return GameObject.Find(name).GetComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// In the options the language wheel switches to German: the localised labels, their font
    /// and the list's highlighted flag follow, and the choice is saved. Back without confirming
    /// returns to the language the options opened with, and the labels follow again; reopened, the
    /// options offer confirm for English and the wheel goes on from English. No label logs a missing key.
    /// </summary>
    [Fact]
    public void LanguageChoiceUpdatesTextsAndFontsAndBackRevertsIt()
    {
        var host = Play.Boot(NewFolder());
        host.Line("click OptionsButton");
        Assert.True(host.Scenes.IsMenuOpen(Scenes.OptionsMenu));
        var title = Text("OptionsTitle");
        Assert.Equal("Options", title.text);

        host.Line("click NextLanguageButton");
        Assert.Equal("German", LocalisationService.Instance.Language);
        Assert.Equal("German", DataSave_GARLEDEX.GetData_String(LocalisationService.LocalisationPlayerPrefsEntry, null));
        Assert.Equal("Optionen", title.text);
        Assert.Equal("GermanText SDF", title.font.name);
        var highlighted = UnityEngine.Object.FindObjectsOfType<LanguageOption>().Where(o => o.transform.Find("Border").GetComponent<UnityEngine.UI.Image>().enabled);
        Assert.Equal("German", Assert.Single(highlighted).LanguageName);

        host.Line("click BackFromOptionsButton");
        Assert.True(host.Scenes.IsMenuOpen(Scenes.StartMenu));
        Assert.Equal("English", LocalisationService.Instance.Language);
        Assert.Equal("Options", title.text);
        Assert.Equal("Stanberry SDF", title.font.name);

        host.Line("click OptionsButton");
        Assert.Contains("ConfirmLanguageButton", host.Scenes.Clickable());
        Assert.DoesNotContain("DownloadLanguageButton", host.Scenes.Clickable());
        host.Line("click NextLanguageButton");
        Assert.Equal("German", LocalisationService.Instance.Language);
        Assert.DoesNotContain(host.Log, line => line.Contains("does not exist"));

        // Back from a game, the game's texts are gone and no longer follow the language.
        host.Line("click BackFromOptionsButton");
        host.Line("click NewGameButton");
        host.Line("click BackToMenuButton");
        host.Line("click OptionsButton");
        host.Line("click NextLanguageButton");
        Assert.Equal("Optionen", title.text);
        Assert.DoesNotContain(host.Log, line => line.Contains("Object reference not set"));
    }

    /// <summary>
    /// German is not packaged, so the options offer its download. Offline the download ends on
    /// the no-internet screen with the error; with the bundle server there, the bundle is downloaded,
    /// confirm loads its texts, and the next start (offline) finds German in the cache; without it in the cache,
    /// the start asks for its download.
    /// </summary>
    [Fact]
    public void LanguagePackDownloadsCachesAndLoadsOffline()
    {
        string folder = NewFolder();
        var host = Play.Boot(folder);
        host.Line("click OptionsButton");
        host.Line("click NextLanguageButton");
        Assert.Contains("DownloadLanguageButton", host.Scenes.Clickable());
        Assert.DoesNotContain("ConfirmLanguageButton", host.Scenes.Clickable());

        host.Line("click DownloadLanguageButton");
        Assert.Equal("Cannot resolve destination host", Text("ErrorText").text);
        host.Line("click NoInternetOkButton");
        Assert.Null(GameObject.Find("ErrorText"));

        // The connection is back: the server answers.
        UnityEngine.Networking.UnityWebRequest.LocalRoot = Host.RepositoryServerFolder;
        host.Line("click DownloadLanguageButton");
        Assert.Contains("ConfirmLanguageButton", host.Scenes.Clickable());
        host.Line("click ConfirmLanguageButton");
        Assert.True(LocalisationService.Instance.HasLoadedBundle("German"));
        Assert.Equal("Blumen", LocalisationService.GetText("Item_Flowers"));
        host.Line("click BackFromOptionsButton");
        Assert.Equal("German", LocalisationService.Instance.Language);

        host = Play.Boot(folder);
        Assert.True(host.Scenes.IsMenuOpen(Scenes.StartMenu));
        Assert.Equal("German", LocalisationService.Instance.Language);
        Assert.Equal("Blumen", LocalisationService.GetText("Item_Flowers"));

        // The chosen language's pack gone from the cache, the next start (online) stops at the mandatory update
        // screen, which offers no skip; its download brings the pack back and the boot goes on to the menu.
        Directory.Delete(Path.Combine(folder, "AssetBundleCache"), true);
        host = Play.Boot(folder, Host.RepositoryServerFolder);
        Assert.False(host.Scenes.IsMenuOpen(Scenes.StartMenu));
        Assert.Equal(new[] { "DownloadUpdateButton" }, host.Scenes.Clickable());
        host.Line("click DownloadUpdateButton");
        Assert.True(host.RunUntil(() => host.Scenes.IsMenuOpen(Scenes.StartMenu), 5f));
        Assert.Equal("Blumen", LocalisationService.GetText("Item_Flowers"));

        // The options first opened in German; back in English the labels take English's font.
        host.Line("click OptionsButton");
        host.Line("click NextLanguageButton");
        Assert.Equal("Stanberry SDF", Text("OptionsTitle").font.name);
    }

    /// <summary>The audio event plays: the last the audio device was told of it was to play.</summary>
    static bool Playing(Host host, string fabricEvent)
    {
        var last = host.Log.LastOrDefault(line => line.StartsWith("Fabric: ") && line.EndsWith(" " + fabricEvent));
        return last != null && (last.StartsWith("Fabric: PlaySound ") || last.StartsWith("Fabric: StopFadingOut "));
    }

    /// <summary>
    /// The options' sliders set the music and sound volumes; leaving with changes asks first:
    /// discard puts the sliders and volumes back, keep saves them, and the next start restores them.
    /// In the game the ambience follows the place, and the console plays, stops and fades audio;
    /// asking for the music already playing keeps it playing.
    /// </summary>
    [Fact]
    public void VolumesAreSavedAndRestoredAndAudioFollowsTheGame()
    {
        string folder = NewFolder();
        var host = Play.Boot(folder);
        host.Line("click OptionsButton");
        var music = GameObject.Find("MusicSlider").GetComponent<SliderExtended>();
        var dialog = GameObject.Find("SaveChangesDialog").GetComponent<CanvasGroup>();
        Assert.Equal(1f, music.value);

        host.Line("drag MusicSlider 0.25");
        host.Line("click BackFromOptionsButton");
        Assert.Equal(1f, dialog.alpha);
        host.Line("click DiscardChangesButton");
        Assert.Equal(1f, SoundService.Instance.GetMusicVolume());
        Assert.True(host.Scenes.IsMenuOpen(Scenes.StartMenu));

        host.Line("click OptionsButton");
        host.Line("drag MusicSlider 0.25");
        host.Line("drag SFXSlider 0.5");
        host.Line("click BackFromOptionsButton");
        host.Line("click KeepChangesButton");
        Assert.True(host.Scenes.IsMenuOpen(Scenes.StartMenu));

        host = Play.Boot(folder);
        Assert.Equal(0.25f, SoundService.Instance.GetMusicVolume());
        Assert.Equal(0.5f, SoundService.Instance.GetSFXVolume());
        host.Line("click OptionsButton");
        Assert.Equal(0.25f, GameObject.Find("MusicSlider").GetComponent<SliderExtended>().value);
        host.Line("click BackFromOptionsButton");

        host.Line("click KlausButton");
        host.Line("click NewGameButton");
        Assert.True(host.RunUntil(() => ServiceManager.Instance.FinishedPulse, 30f), "the first day was not set up");
        Assert.True(Playing(host, "LivingRoomAmbience") && Playing(host, "MainMusic"));
        host.Line("goto Kitchen");
        Assert.True(Playing(host, "KitchenAmbience"));
        Assert.False(Playing(host, "LivingRoomAmbience"));
        host.Line("play audio SFX/ButtonClick");
        Assert.True(Playing(host, "ButtonClick"));
        host.Line("stop audio Ambience/Kitchen");
        Assert.False(Playing(host, "KitchenAmbience"));
        host.Line("play music main");
        Assert.True(Playing(host, "MainMusic"));
        host.Line("fade down music");
        Assert.False(Playing(host, "MainMusic"));
    }

    /// <summary>
    /// The first start writes the window settings file with the defaults (a 512x1024 window);
    /// the next start applies the file's size; a broken file is deleted and the defaults are used.
    /// </summary>
    [Fact]
    public void WindowSettingsFileIsWrittenAppliedAndRepaired()
    {
        string folder = NewFolder();
        string file = Path.Combine(folder, "GameSettings.json");
        Play.Boot(folder);
        Assert.Contains("\"Width\": 512", File.ReadAllText(file));
        Assert.Equal(512, Screen.width);
        Assert.Equal(1024, Screen.height);
        Assert.False(Screen.fullScreen);

        File.WriteAllText(file, "{\"Windowed\": true, \"Width\": 600, \"Height\": 900}");
        Play.Boot(folder);
        Assert.Equal(600, Screen.width);
        Assert.Equal(900, Screen.height);

        File.WriteAllText(file, "{ not json");
        Play.Boot(folder);
        Assert.False(File.Exists(file));
        Assert.Equal(512, Screen.width);
    }
}
