/*
 * On Awake, switches to full screen at the last entry of Screen.resolutions.
 */
using UnityEngine;

public class FullScreen : MonoBehaviour
{
    void Awake()
    {
        Resolution[] resolutions = Screen.resolutions;
        Screen.SetResolution(resolutions[resolutions.Length - 1].width, resolutions[resolutions.Length - 1].height, true);
        Screen.fullScreen = true;
    }
}
