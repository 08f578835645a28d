/*
 * Each frame, while this object's CanvasGroup is fully opaque, hides the "Setting" object by
 * deactivating it and zeroing its alpha and input. GameObject.Find returns only active objects, so
 * Setting must be active at Awake.
 */
using UnityEngine;

public class SettingDetection : MonoBehaviour
{
    CanvasGroup cG;
    GameObject setting;

    void Awake()
    {
        gameObject.SetActive(true);
        setting = GameObject.Find("Setting");
        cG = GetComponent<CanvasGroup>();
    }
    void Update()
    {
        if (cG.alpha == 1 && setting && setting.activeInHierarchy == true)
        {
            setting.SetActive(false);
            setting.GetComponent<CanvasGroup>().alpha = 0;
            setting.GetComponent<CanvasGroup>().interactable = false;
        }
    }
}
