/*
 * Runs a scrolling producer list. While its object is active, Update keeps a DOTween moving
 * GridLayoutPanel upward, and Escape returns to the OptionsMenu found through the "Menus"
 * ancestor. Init runs in Start and then deactivates the object, so the object must start active
 * for its references to be cached.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class ProducerListPanelControl : MonoBehaviour
{
    private CanvasGroup producerListCanvasGroup;
    private CanvasGroup optionsMenuCanvasGroup;
    private RectTransform gridLayoutPanel;
    private GameObject optionsMenu;
    private ShowScrollRectPanelMenu scrollRectPanelMenu;
    public float rollSpeed = 50f;

    void Start()
    {
        Init();
    }

    private void Init()
    {
        producerListCanvasGroup = GetComponent<CanvasGroup>();
        optionsMenu = transform.FindParent("Menus").Find("OptionsMenu").gameObject;
        optionsMenuCanvasGroup = optionsMenu.GetComponent<CanvasGroup>();
        gridLayoutPanel = transform.Find("GridLayoutPanel").GetComponent<RectTransform>();
        this.gameObject.SetActive(false);
        scrollRectPanelMenu = new ShowScrollRectPanelMenu();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // In the frame that Escape deactivates the object, RollProducerList still runs once
            // and takes the else branch. That pauses the tween and resets the position for the
            // next showing.
            BackOptionsMenu();
        }

        RollProducerList();
    }

    public void BackOptionsMenu()
    {
        this.gameObject.SetActive(false);
        optionsMenu.gameObject.SetActive(true);
        optionsMenuCanvasGroup.DOFade(1, 1f);
    }

    public void RollProducerList()
    {
        if (this.gameObject.activeSelf)
        {
            // Starts a tween toward local y 3700.67 when none is playing. rollSpeed is the duration in
            // seconds, so a larger value scrolls more slowly.
            if (!DOTween.IsTweening(gridLayoutPanel, true))
            {
                gridLayoutPanel.DOKill();
                gridLayoutPanel.DOLocalMoveY(3700.67f, rollSpeed);
            }
        }
        else
        {
            gridLayoutPanel.DOPause();
            // The start y of -3675.57 lies below the tween target of 3700.67, so each fresh tween
            // scrolls the list upward from the bottom.
            gridLayoutPanel.anchoredPosition = new Vector3(0,-3675.57f,0) ;
        }
    }
}
