/*
 * Shows the last purchase failure reason from PurchasingService in a TextMeshPro label, and
 * refreshes it whenever the service signals a new error message.
 */
using PRIBEVAN;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public class PurchaseFailureListener : ManagedBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _textMeshProUgui;

        protected override void OnAwake()
        {
            base.OnAwake();

            // Falls back to a TextMeshProUGUI on the same object when none is assigned.
            if (_textMeshProUgui == null)
                _textMeshProUgui = GetComponent<TextMeshProUGUI>();
        }

        protected override void OnStart()
        {
            base.OnStart();

            PurchasingService.OnPurchaseErrorMessageUpdated.AddListener(UpdateErrorMessage);
            UpdateErrorMessage();
        }

        public void UpdateErrorMessage()
        {
            var errorReason = PurchasingService.LastPurchaseFailureReason;
            // The reason goes on the line after "Error:"; a null reason leaves that second line
            // empty.
            var finalErrorMessage = $"Error: \n{errorReason}";

            _textMeshProUgui.text = finalErrorMessage;
        }
    }
}
