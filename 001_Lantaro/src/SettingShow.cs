/*
 * Each frame, while this object's alpha is exactly 1, activates "Setting" under "TopRightButton"
 * and makes it visible and interactable.
 */
using UnityEngine;

public class SettingShow : MonoBehaviour
{
    GameObject setting;

    void Update()
    {
        setting = GameObject.Find("TopRightButton").transform.Find("Setting").gameObject;
        if (GetComponent<CanvasGroup>().alpha == 1)
        {
            setting.SetActive(true);
            setting.GetComponent<CanvasGroup>().alpha = 1;
            setting.GetComponent<CanvasGroup>().interactable = true;
        }
    }
}
