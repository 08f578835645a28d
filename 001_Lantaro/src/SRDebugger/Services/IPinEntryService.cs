using System.Collections.Generic;

namespace SRDebugger.Services
{
    /// <summary>
    /// Dependency-injectable service that opens an SRDebugger pin-entry dialog.
    /// </summary>
    public interface IPinEntryService
    {
        /// <summary>
        /// Gets a value indicating whether a pin-entry dialog is currently being shown.
        /// </summary>
        /// <value><c>true</c> if showing a keypad; otherwise, <c>false</c>.</value>
        bool IsShowingKeypad { get; }

        /// <summary>
        /// Shows a pin-entry keypad.
        /// </summary>
        /// <param name="requiredPin">List with pin (sequence of digits).</param>
        /// <param name="message">Message to show to user on pin-entry dialog.</param>
        /// <param name="callback">Callback for when pin has been entered or cancel was pressed.</param>
        /// <param name="allowCancel">Whether cancel button is shown on the pin-entry dialog.</param>
		void ShowPinEntry(IList<int> requiredPin, string message, PinEntryCompleteCallback callback, bool allowCancel = true);

        /// <summary>
        /// Shows a pin-entry keypad.
        /// </summary>
        /// <param name="requiredPin">List with pin (sequence of digits).</param>
        /// <param name="message">Message to show to user on pin-entry dialog.</param>
        /// <param name="callback">Callback for when pin has been entered or cancel was pressed.</param>
        /// <param name="blockInput">Deprecated and ignored, remains so as to not break existing code.</param>
        /// <param name="allowCancel">Whether cancel button is shown on the pin-entry dialog.</param>
        [System.Obsolete("blockInput param is deprecated (and ignored), please use overload without it.")]
        void ShowPinEntry(IList<int> requiredPin, string message, PinEntryCompleteCallback callback, bool blockInput, bool allowCancel);
    }
}
