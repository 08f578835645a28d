/*
 * Fades a confirm-exit panel in when Escape is pressed in the scene named "Loading" while the
 * start menu is showing, and fades it out again on request. Init runs from Awake and caches the
 * CanvasGroups of the referenced panels, the CanvasGroup of the "StartMenu" ancestor reached
 * through "ButtonsGroup", and the active scene name. Update and both show/hide methods depend on
 * those cached values.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using Lantaro.MyChild;
using UnityEngine.SceneManagement;

public class ConfirmExitGame : MonoBehaviour
{
    public GameObject warningEraseSave;
    public GameObject confirmExitGame;
    public GameObject warningFirstBoot;
    public GameObject introFrames;

    private string currentSceneName;

    private ShowScrollRectPanelMenu scrollRectPanelMenu;
    private CanvasGroup confirmExitGameCanvasGroup;
    private CanvasGroup startMenuCanvasGroup;
    private CanvasGroup warningEraseSaveCanvasGroup;
    private CanvasGroup warningFirstBootCanvasGroup;

    void Awake()
    {
        Init();
    }

    void Start()
    {

    }

    private void Init()
    {
        confirmExitGameCanvasGroup = confirmExitGame.GetComponent<CanvasGroup>();
        var startMenu = transform.FindParent("ButtonsGroup").FindParent("StartMenu");
        startMenuCanvasGroup = startMenu.GetComponent<CanvasGroup>();
        warningEraseSaveCanvasGroup = warningEraseSave.GetComponent<CanvasGroup>();
        warningFirstBootCanvasGroup= warningFirstBoot.GetComponent<CanvasGroup>();
        scrollRectPanelMenu = new ShowScrollRectPanelMenu();
        Scene scene = SceneManager.GetActiveScene();
        currentSceneName = scene.name;
    }

    void Update()
    {
        // Alpha thresholds serve as visibility tests. The start menu must be above 0.8, and each
        // warning panel must be faded below 0.5 or inactive, so Escape is ignored while a warning
        // covers the menu.
        if (Input.GetKeyDown(KeyCode.Escape) && currentSceneName == "Loading" && startMenuCanvasGroup.alpha > 0.8f)
        {
            if (warningEraseSaveCanvasGroup.alpha < 0.5f || !warningEraseSave.activeSelf)
            {
                if (warningFirstBootCanvasGroup.alpha < 0.5f || !warningFirstBoot.activeSelf)
                {
                    // Requiring alpha to be exactly 0 means that Escape pressed during the
                    // one-second fade-in, or while the panel is fully shown, does not restart the
                    // tween.
                    if (!introFrames.activeSelf && confirmExitGameCanvasGroup.alpha == 0)
                    {
                        ShowConfirmExitGamePanel();
                    }
                }
            }
        }
    }

    public void ShowConfirmExitGamePanel()
    {
        // The object is activated before fading so the tween is visible. Input is enabled
        // immediately rather than when the fade ends.
        confirmExitGame.SetActive(true);
        confirmExitGameCanvasGroup.DOFade(1, 1f);
        confirmExitGameCanvasGroup.interactable = true;
        confirmExitGameCanvasGroup.blocksRaycasts = true;
    }

    public void HideConfirmExitGamePanel()
    {
        // Hiding leaves the object active and only fades it and blocks input. The alpha returning
        // to 0 is what allows Update to show the panel again.
        confirmExitGameCanvasGroup.DOFade(0, 1f);
        confirmExitGameCanvasGroup.interactable = false;
        confirmExitGameCanvasGroup.blocksRaycasts = false;
    }
}
