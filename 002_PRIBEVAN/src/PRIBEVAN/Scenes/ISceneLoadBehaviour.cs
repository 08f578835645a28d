/*
 * A coroutine hook, OnSceneLoad, that receives a scene name.
 */
using System.Collections;

namespace PRIBEVAN.Scenes
{
    public interface ISceneLoadBehaviour
    {
        IEnumerator OnSceneLoad( string sceneName );
    }
}
