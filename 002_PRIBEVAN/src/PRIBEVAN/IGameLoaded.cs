using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// Receives the GameLoaded message once the game has loaded.
    /// </summary>
    public interface IGameLoaded : IEventSystemHandler
    {
        void GameLoaded();
    }
}
