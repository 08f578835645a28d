using UnityEngine;
namespace SRDebugger.Services
{
    /// <summary>
    /// Service used by debug tools which interact with the game world, so they can appear in front of the game's camera
    /// but behind the SRDebugger UI.
    /// </summary>
    public interface IDebugCameraService
    {
        /// <summary>
        /// Gets the camera SRDebugger is currently rendering to.
        /// </summary>
        Camera Camera { get; }
    }
}
