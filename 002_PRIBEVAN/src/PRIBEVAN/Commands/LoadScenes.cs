/*
 * Loads, adds or unloads a set of scenes through SceneService, starting the work as a coroutine on
 * the parent object according to the chosen mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PRIBEVAN.Commands
{
  public class LoadScenes : AbstractCommand
  {
    private IEnumerable<string> _scenes;
    private SceneCommandLoadMode _loadSceneMode;

    public LoadScenes(IEnumerable<string> scenes, SceneCommandLoadMode mode) : base(null)
    {
      _scenes = scenes;
      _loadSceneMode = mode;
    }

    protected override void RunInternal()
    {

      // Nothing happens for a null or empty scene list; an unrecognised mode also does nothing.
      if (!_scenes.IsEnumerableNullOrEmpty())
      {
        switch (_loadSceneMode)
        {
          case SceneCommandLoadMode.Additive:
            parent.StartCoroutine(SceneService.LoadScenes(_scenes, mode: LoadSceneMode.Additive));
            break;
          case SceneCommandLoadMode.Subtract:
            parent.StartCoroutine(SceneService.UnloadScenes(_scenes));
            break;
          case SceneCommandLoadMode.Replace:
            // Replace passes Unity's Single mode, in which loading closes the scenes already open.
            parent.StartCoroutine(SceneService.LoadScenes(_scenes, mode: LoadSceneMode.Single));
            break;
          default:
            break;
        }

      }
    }
  }
}
