/*
 * Shows download progress as a slider and a current/total file count. AssetBundleService pushes
 * updates through its property setters. FetchData pulls the service's current values, so a freshly
 * shown screen starts in step with it.
 */
using UnityEngine.UI;
using TMPro;
using PRIBEVAN;

namespace Lantaro.MyChild {
    public class DownloadDisplay : ManagedBehaviour
    {
        public Slider slider;
        public TextMeshProUGUI numSliders;

        public void FetchData()
        {
            UpdateSlider(AssetBundleService.Instance.CurrentDownloadProgress);
            UpdateSliderNumbers(AssetBundleService.Instance.DownloadFilesCurrent, AssetBundleService.Instance.DownloadFilesMax);
        }

        public void UpdateSlider(float sliderValue)
        {
            slider.value = sliderValue;
        }

        public void UpdateSliderNumbers(int current, int max)
        {
            // Example: the second of three files reads "2/3".
            numSliders.text = string.Format("{0}/{1}", current, max);
        }

        public void CancelDownload()
        {
            AssetBundleService.Instance.CancelActiveBundleDownload();
        }
    }
}
