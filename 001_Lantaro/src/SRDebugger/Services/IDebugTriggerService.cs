namespace SRDebugger.Services
{
    /// <summary>
    /// Service for controlling the SRDebugger trigger - the draggable arrow that opens the SR Debugger UI.
    /// </summary>
    public interface IDebugTriggerService
    {
        /// <summary>
        /// Returns a value indicated whether the trigger is enabled. When disabled the trigger will not be visible,
        /// and tapping it will have no effect.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the position of the trigger.
        /// </summary>
        PinAlignment Position { get; set; }
    }
}
