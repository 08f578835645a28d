namespace SRDebugger.Services
{
    /// <summary>
    /// Service for controlling the docked console
    /// </summary>
    public interface IDockConsoleService
    {
        /// <summary>
        /// Gets or sets whether the console is visible.
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets whether the console is expanded.
        /// </summary>
        bool IsExpanded { get; set; }

        /// <summary>
        /// Gets or sets the alignment of the console.
        /// </summary>
        ConsoleAlignment Alignment { get; set; }
    }
}
