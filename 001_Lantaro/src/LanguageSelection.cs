/*
 * Shows either a confirm button or a download button depending on whether the currently selected
 * localisation language is ready, and refreshes that choice on start, on enable and whenever the
 * localisation service reports a language update. Downloading goes through the asset bundle
 * service: its downloading screen stays up while the bundle is fetched, cancellation or a missing
 * bundle ends the attempt, and a successful bundle is loaded into the language before
 * OnLanguageDownloaded fires.
 */
using PRIBEVAN;
using PRIBEVAN.Localisation;
using Lantaro.MyChild;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LanguageSelection : ManagedBehaviour
{
    public Button _confirmButton;
    public Button _downloadButton;
    public UnityEvent OnLanguageDownloaded = new UnityEvent();
    protected override void OnStart()
    {
        base.OnStart();
        UpdateButtonStates();
    }
    private void OnEnable()
    {
        LocalisationService.Instance.OnLanguageUpdated.AddListener(OnLanguageUpdated);
        UpdateButtonStates();
    }
    private void OnDisable()
    {
        LocalisationService.Instance.OnLanguageUpdated.RemoveListener(OnLanguageUpdated);
    }
    private void OnLanguageUpdated()
    {
        UpdateButtonStates();
    }
    
    private void UpdateButtonStates()
    {
        var language = FrameworkRules.Get<ILocalisationLanguage>(LocalisationService.Instance.Language, false);
        var isLanguageAvailable = language.IsLanguageReady();
        _confirmButton.gameObject.SetActive(isLanguageAvailable);
        _downloadButton.gameObject.SetActive(!isLanguageAvailable);
    }
    public void DownloadLanguage()
    {
        // A request while any bundle screen is visible is ignored, so a download is not started on
        // top of a screen already showing.
        if (AssetBundleService.Instance.IsShowingAnyScreen())
        {
            return;
        }
        var language = FrameworkRules.Get<ILocalisationLanguage>(LocalisationService.Instance.Language, false);
        StartCoroutine(DownloadLanguageBundle(language));
    }

    public void ConfirmLanguage()
    {
        LocalisationService.Instance.ChangeLanguageFull(LocalisationService.Instance.Language);
    }

    private IEnumerator DownloadLanguageBundle(ILocalisationLanguage language)
    {
        AssetBundleService.Instance.ShowDownloadingScreen();
        yield return StartCoroutine(AssetBundleService.Instance.DownloadBundle(language.AssetBundleName, true));
        // A cancelled download hides the screen and leaves the buttons unchanged.
        if (AssetBundleService.Instance.UserCancelledDownload)
        {
            AssetBundleService.Instance.HideDownloadingScreen();
            yield break;
        }
        
        AssetBundle bundle = AssetBundleService.Instance.GetBundle(language.AssetBundleName);
        Debug.Log("Bundle being null is :" + (bundle == null));
        // A bundle still missing after the download is reported through the no-internet screen.
        if (bundle == null)
        {
            AssetBundleService.Instance.HideDownloadingScreen();
            AssetBundleService.Instance.ShowNoInternetScreen();
            yield break;
        }
        
        language.LoadBundleContent(bundle);
        // Buttons are refreshed before the listeners run, so the confirm button is already showing
        // when the event fires.
        UpdateButtonStates();
        AssetBundleService.Instance.HideDownloadingScreen();
        OnLanguageDownloaded?.Invoke();
    }
}
