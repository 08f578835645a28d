using System.Collections;
using PRIBEVAN;
using PRIBEVAN.Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Lantaro.MyChild
{
    /// <summary>
    /// The root of a UI scene, such as "Art", whose dependencies are the location scenes it shows.
    /// </summary>
    public class UISceneRoot : AbstractSceneRoot
    {
        private Coroutine _loadingScenes;

        /// <summary>
        /// The base registers the root by name as an AbstractSceneRoot; it is also registered as a
        /// UISceneRoot, the type it is looked up by (Game.Find&lt;UISceneRoot&gt;("Art")).
        /// </summary>
        protected override void OnRegister()
        {
            base.OnRegister();
            Game.RegisterByName(this);
        }

        /// <summary>
        /// Loads the dependencies as the base does, keeping the loading so it can be waited for.
        /// </summary>
        protected override void RunLoadScenes()
        {
            if (!HasLoadBehaviours)
            {
                _loadingScenes = StartCoroutine(SceneService.LoadScenes(Dependencies, mode: LoadSceneMode.Additive));
            }
            else
            {
                _loadingScenes = StartCoroutine(SceneService.LoadScenesBehaviour(Dependencies, this, mode: LoadSceneMode.Additive));
            }
        }

        /// <summary>
        /// Loads the dependencies and waits until their loading has finished.
        /// </summary>
        public IEnumerator WaitFOrLoadDependencies()
        {
            _loadingScenes = null;
            yield return LoadDependencies();

            if (_loadingScenes != null)
            {
                yield return _loadingScenes;
            }
        }
    }
}
