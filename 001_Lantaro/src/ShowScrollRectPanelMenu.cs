/*
 * Switches from the options menu to the producer list. HideProducerList fades the OptionsMenu
 * ancestor out while activating and fading in scrollRectPanel. Update deactivates the options menu
 * once its alpha reaches 0. HidePanel and ShowPanel are coroutines that step a CanvasGroup's alpha
 * by value on each frame.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowScrollRectPanelMenu : MonoBehaviour
{
    public Transform scrollRectPanel;
    private GameObject optionsMenu, options, menus;
    private CanvasGroup producerListCanvasGroup, optionsMenuCanvasGroup;
    public float value = 0.01f;

    void Awake()
    {
        Init();
    }

    private void Init()
    {
        options = transform.FindParent("Options").gameObject;
        optionsMenu = options.transform.FindParent("OptionsMenu").gameObject;
        producerListCanvasGroup = scrollRectPanel.GetComponent<CanvasGroup>();
        optionsMenuCanvasGroup = optionsMenu.GetComponent<CanvasGroup>();
    }

    void Update()
    {
        // The one-second DOFade in HideProducerList is what drives the alpha here to 0.
        if (optionsMenuCanvasGroup.alpha <= 0)
        {
            optionsMenu.SetActive(false);
        }
    }

    public void HideProducerList()
    {
        optionsMenuCanvasGroup.DOFade(0, 1f);
        ShowProducerList();
    }

    public void ShowProducerList()
    {
        scrollRectPanel.gameObject.SetActive(true);
        producerListCanvasGroup.DOFade(1, 1f);
    }

    public IEnumerator HidePanel(CanvasGroup panel, float value)
    {
        float alpha = panel.alpha;
        // From alpha 1 with a value of 0.01, this loop takes about 100 frames. The value must be
        // positive for the loop to end.
        while (panel.alpha > 0)
        {
            alpha -= value;
            panel.alpha = alpha;
            yield return null;
        }
    }

    public IEnumerator ShowPanel(CanvasGroup panel, float value)
    {
        float alpha = panel.alpha;
        while (panel.alpha < 1)
        {
            alpha += value;
            panel.alpha = alpha;
            yield return null;
        }
    }
}
