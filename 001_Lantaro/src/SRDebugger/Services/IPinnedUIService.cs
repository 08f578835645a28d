using System;
using SRDebugger.Internal;

namespace SRDebugger.Services
{
    /// <summary>
    /// Service for pinning options to the in-game pinned UI.
    /// </summary>
    public interface IPinnedUIService
    {
        /// <summary>
        /// Fired when the pinned state of an option has changed.
        /// </summary>
        event Action<OptionDefinition, bool> OptionPinStateChanged;

        /// <summary>
        /// Gets or sets a value indicating whether the profiler is pinned.
        /// </summary>
        /// <value><c>true</c> if profiler is pinned; otherwise, <c>false</c>.</value>
        bool IsProfilerPinned { get; set; }

        /// <summary>
        /// Pins the specified option.
        /// </summary>
        /// <param name="option">Option.</param>
        /// <param name="order">Order.</param>
        void Pin(OptionDefinition option, int order = -1);

        /// <summary>
        /// Unpins the specified option.
        /// </summary>
        /// <param name="option">Option.</param>
        void Unpin(OptionDefinition option);

        /// <summary>
        /// Unpins all options and hides the pinned UI.
        /// </summary>
        void UnpinAll();

        /// <summary>
        /// Returns a value indicating whether the specified option is pinned.
        /// </summary>
        /// <returns><c>true</c> if this option is pinned, <c>false</c> otherwise.</returns>
        /// <param name="option">Option.</param>
        bool HasPinned(OptionDefinition option);
    }
}
