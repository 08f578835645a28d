/*
 * Resizes the dialogue background every frame to fit the text. Text narrower than 300 gets a fixed
 * width of 400; wider text gets its own width plus 50 and its height plus 30.
 */
using UnityEngine.UI;
using UnityEngine;

public class DialogBoxAdaptiveSettings : MonoBehaviour
{
    public RectTransform dialogueText;
    public RectTransform dialogueBg;

    void Awake()
    {
    }

    void Start()
    {
        dialogueBg = dialogueBg.GetComponent<RectTransform>();
        dialogueText = dialogueText.GetComponent<RectTransform>();
    }

    void Update()
    {
        if (dialogueText.GetWidth() < 300)
        {
            dialogueBg.SetWidth(400);
        }
        else
        {
            // For example, text 420 wide and 80 high gives a background of 470 by 110. In the
            // narrow branch the background height is left unchanged.
            dialogueBg.SetWidth(dialogueText.GetWidth() + 50);
            dialogueBg.SetHeight(dialogueText.GetHeight() + 30);
        }
    }
}
