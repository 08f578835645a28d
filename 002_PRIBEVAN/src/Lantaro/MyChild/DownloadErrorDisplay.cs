/*
 * Fills the error area of the no-internet screen. A null or empty message hides both the header
 * and the text; any other message shows both.
 */
using PRIBEVAN;
using UnityEngine;
using TMPro;

namespace Lantaro.MyChild
{
    public class DownloadErrorDisplay : ManagedBehaviour
    {
        [SerializeField] private GameObject _errorCodeHeaderGameobject;
        [SerializeField] private TextMeshProUGUI _errorCodeText;

        public void SetErrorCodeText(string text)
        {
            if (string.IsNullOrEmpty(text))
                HideErrorCode();
            else
            {
                // The whole message is replaced, not just the matching part, when it names the
                // host-resolution exception.
                if (text.Contains("UnknownHostException"))
                    text = "Cannot resolve destination host.";
                ShowErrorCode();
                _errorCodeText.text = text;
            }
        }

        private void HideErrorCode()
        {
            _errorCodeHeaderGameobject.SetActive(false);
            _errorCodeText.gameObject.SetActive(false);
        }

        private void ShowErrorCode()
        {
            _errorCodeHeaderGameobject.SetActive(true);
            _errorCodeText.gameObject.SetActive(true);
        }
    }
}
