/*
 * Appends a language bundle's download size to a download button's label. GetDownloadSize goes on
 * only when the label is set, the object is active and the current language still needs its
 * bundle. It then takes the size from AssetBundleSizeFetcher's cache, or starts a coroutine that
 * fetches the size and reads the cache once the fetch completes.
 */
using System.Collections;
using PRIBEVAN.Localisation;
using Lantaro.MyChild;
using TMPro;
using UnityEngine;


public class AssetBundleDownloadSizeFetcher : PRIBEVAN.ManagedBehaviour
{
    public TMP_Text _downloadButtonText;

    private Coroutine _downloadBundleSizeCoroutine;


    public void GetDownloadSize()
    {
        if (_downloadButtonText == null)
        {
            return;
        }

        if (!GameObject.activeInHierarchy)
        {
            return;
        }

        var language = Singleton<PRIBEVAN.LocalisationService>.Instance.LanguageRule;
        
        if (language.IsLanguageReady())
        {
            return;
        }
        AddBundleSizeOnDownloadButton(language.AssetBundleName);
    }

    private void AddBundleSizeOnDownloadButton(string bundleName)
    {
        if (AssetBundleSizeFetcher.HasCachedBundleSize(bundleName))
        {
            SetDownloadButtonSize(AssetBundleSizeFetcher.GetCachedBundleSize(bundleName));
            return;
        }

        // Only one fetch runs at a time: a pending one is cancelled in the fetcher and its
        // coroutine stopped before the new one starts.
        if (_downloadBundleSizeCoroutine != null)
        {
            AssetBundleSizeFetcher.CancelFileSizeDownload();
            StopCoroutine(_downloadBundleSizeCoroutine);
        }

        _downloadBundleSizeCoroutine = StartCoroutine(GetDownloadSize(bundleName));
    }

    private bool AbleSetSizeTextFromCache(string bundleName)
    {
        if (!AssetBundleSizeFetcher.HasCachedBundleSize(bundleName))
        {
            return false;
        }

        SetDownloadButtonSize(AssetBundleSizeFetcher.GetCachedBundleSize(bundleName));
        return true;
    }

    private IEnumerator GetDownloadSize(string bundleName)
    {
        yield return AssetBundleSizeFetcher.GetFileSize(bundleName);
        _downloadBundleSizeCoroutine = null;
        AbleSetSizeTextFromCache(bundleName);
    }

    private void SetDownloadButtonSize(long size)
    {
        // Appends rather than replaces, so each call adds another size text after the current
        // label.
        _downloadButtonText.text = _downloadButtonText.text + AssetBundleSizeFetcher.GetSizeText(size);
    }

}
