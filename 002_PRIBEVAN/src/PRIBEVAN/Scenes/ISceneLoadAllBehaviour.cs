using System.Collections;

namespace PRIBEVAN.Scenes
{
    /// <summary>
    /// NOTE: This should not be used if you create a multi-threaded environment which is loading /
    /// unloading multiple scenes at the same time. As it will be pointing to the active scene which
    /// is subject to change.
    /// </summary>
    public interface ISceneLoadAllBehaviour
    {
        /// <summary>
        /// Runs once all scenes have loaded.
        /// </summary>
        IEnumerator OnSceneLoadAll();
    }
}
