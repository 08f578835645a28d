/*
 * Unloads a set of scenes through SceneService when run, doing nothing if the list is null or
 * empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN.Commands
{
  public class UnloadScenes : AbstractCommand
  {
    private IEnumerable<string> _scenes;

    public UnloadScenes(IEnumerable<string> scenes) :base(null)
    {
      _scenes = scenes;
    }
    protected override void RunInternal()
    {
      if (!_scenes.IsEnumerableNullOrEmpty())
      {
        InternalUnloadScenes();
      }
    }

    private void InternalUnloadScenes()
    {
      SceneService.UnloadScenes(_scenes);
    }
  }
}
