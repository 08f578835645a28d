/*
 * Shows or hides a success notice by switching its CanvasGroup alpha between 0 and 1, with input
 * enabled only while it is shown. Awake starts it hidden, so a CanvasGroup must be on the same
 * object.
 */
using UnityEngine.UI;
using UnityEngine;

public class SaveSuccessfully : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    void Awake()
    {
        Init();
    }

    private void Init()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    public void ShowSaveSuccessfullyPanel()
    {
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
    }

    public void HideSaveSuccessfullyPanel()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }
}
