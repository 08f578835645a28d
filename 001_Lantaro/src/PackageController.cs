/*
 * Drives the package images from two global properties. After the game loads, it registers
 * handlers for HasMothersPackage and HasOpenedMothersPackage and calls each once with the current
 * value, so the view matches the saved state. When the package is opened, the opened-package group
 * is shown and a coroutine waits and then fades it out.
 */
using System.Collections;
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;

public class PackageController : ManagedBehaviour
{
    [SerializeField]
    private bool _hasPackage = false;

    [SerializeField]
    private bool _hasOpenedPackage = false;

    [SerializeField]
    private Image _unopenedPackageImage;

    [SerializeField]
    private CanvasGroup _openedPackageCanvasGroup;

    [SerializeField, Range(0.5f, 2f)]
    private float _openedPackageFadeoutTime = 0.75f;

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        GlobalProperties.Register("HasMothersPackage", OnMothersPackageChanged);
        GlobalProperties.Register("HasOpenedMothersPackage", OnMothersPackageOpenedChanged);

        OnMothersPackageChanged(GlobalProperties.Instance["HasMothersPackage"]);
        OnMothersPackageOpenedChanged(GlobalProperties.Instance["HasOpenedMothersPackage"]);
    }

    void OnMothersPackageChanged(GameProperty property)
    {
        // The unopened image is shown exactly while HasMothersPackage is true.
        if (property.Get<bool>())
        {
            _unopenedPackageImage.enabled = true;
        }
        else
        {
            _unopenedPackageImage.enabled = false;
        }
    }
    void OnMothersPackageOpenedChanged(GameProperty  property)
    {
        if (property.Get<bool>())
        {
            _openedPackageCanvasGroup.interactable = true;
            _openedPackageCanvasGroup.blocksRaycasts = true;
            _unopenedPackageImage.enabled = true;
            _openedPackageCanvasGroup.alpha = 1;
            // The coroutine is started on the GameManager singleton, so it keeps running even if
            // this object is disabled.
            Singleton<GameManager>.Instance.StartCoroutine(OpenPackage("TestPackage"));

        }
        else
        {
            _openedPackageCanvasGroup.alpha = 0;
            _openedPackageCanvasGroup.interactable = false;
            _openedPackageCanvasGroup.blocksRaycasts = false;
        }
    }

    IEnumerator OpenPackage(string item)
    {
        // Waits a fixed 0.75 seconds, then fades to alpha 0 over _openedPackageFadeoutTime, which
        // ranges from 0.5 to 2 seconds.
        yield return new WaitForSeconds(0.75f);

        yield return _openedPackageCanvasGroup.FadeTo(0, _openedPackageFadeoutTime, () => { });
    }
}
