/*
 * Shows and hides a save-changes dialog through this object's CanvasGroup, and turns off input on
 * QuitPanel_2 while the dialog is up, restoring it when the dialog closes. Init runs in Start and
 * leaves the dialog hidden, so both methods rely on Start having run first.
 */
using UnityEngine.UI;
using UnityEngine;

public class ConfirmSaveChange : MonoBehaviour
{
    private CanvasGroup saveChangeCanvasGroup;
    private CanvasGroup QuitPanel_2CanvasGroup;
    public UnityEngine.GameObject QuitPanel_2;
    
    void Start()
    {
        Init();
    }

    private void Init()
    {
        saveChangeCanvasGroup = GetComponent<CanvasGroup>();
        QuitPanel_2CanvasGroup = QuitPanel_2.GetComponent<CanvasGroup>();
        saveChangeCanvasGroup.alpha = 0;
        saveChangeCanvasGroup.interactable = false;
        saveChangeCanvasGroup.blocksRaycasts = false;
    }

    public void ShowSaveSetting()
    {
        saveChangeCanvasGroup.alpha = 1;
        saveChangeCanvasGroup.interactable = true;
        saveChangeCanvasGroup.blocksRaycasts = true;
        // Only input is switched off on QuitPanel_2, and its alpha is left alone, so it stays
        // visible behind the dialog.
        QuitPanel_2CanvasGroup.interactable = false;
        QuitPanel_2CanvasGroup.blocksRaycasts = false;
    }

    public void HideSaveSetting()
    {
        saveChangeCanvasGroup.alpha = 0;
        saveChangeCanvasGroup.interactable = false;
        saveChangeCanvasGroup.blocksRaycasts = false;
        QuitPanel_2CanvasGroup.interactable = true;
        QuitPanel_2CanvasGroup.blocksRaycasts = true;
    }
}
