using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// Receives the SceneLoaded message with the name of the scene that loaded.
    /// </summary>
    public interface ISceneLoaded : IEventSystemHandler
    {
        void SceneLoaded(string sceneName);
    }
}
