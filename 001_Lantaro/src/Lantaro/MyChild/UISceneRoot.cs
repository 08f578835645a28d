using System.Collections;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Scenes;

namespace Lantaro.MyChild
{
    /// <summary>
    /// The root of a UI scene, such as "Art", whose dependencies are the location scenes it shows.
    /// </summary>
    public class UISceneRoot : AbstractSceneRoot
    {
        /// <summary>
        /// Starts loading the dependencies and waits until every one of them has loaded.
        /// </summary>
        public IEnumerator WaitFOrLoadDependencies()
        {
            yield return LoadDependencies();

            while (HasDependencies && !Dependencies.All(SceneService.IsSceneLoaded))
            {
                yield return null;
            }
        }
    }
}
