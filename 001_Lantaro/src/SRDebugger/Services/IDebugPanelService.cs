using System;
namespace SRDebugger.Services
{
    /// <summary>
    /// Controls the debug panel. ActiveTab is nullable, so a caller must handle the case where no
    /// tab is active. VisibilityChanged passes the service and the new visibility. Unload frees
    /// resources, but the UI itself stays in place.
    /// </summary>
    public interface IDebugPanelService
    {
        /// <summary>
        /// Returns whether the debug panel is loaded.
        /// </summary>
        bool IsLoaded { get; }

        /// <summary>
        /// Gets or sets whether the debug panel is visible.
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Gets the currently active tab.
        /// </summary>
        DefaultTabs? ActiveTab { get; }
        
        /// <summary>
        /// Event fired when the visibility of the panel changes.
        /// </summary>
        event Action<IDebugPanelService, bool> VisibilityChanged;

        /// <summary>
        /// Unloads the debug panel, freeing resources. Does not actually destroy the UI.
        /// </summary>
        void Unload();

        /// <summary>
        /// Opens the debug panel, and activates the specified tab.
        /// </summary>
        /// <param name="tab"></param>
        void OpenTab(DefaultTabs tab);
    }
}
