/*
 * Abstract base for a scene-load step that keeps its owning scene root and provides an enumerator
 * to run when a scene path loads.
 */
using System.Collections;
using UnityEngine;

namespace PRIBEVAN.Scenes {
   public abstract class SceneLoadBehaviour : ISceneLoadBehaviour {
      /// <summary>
      /// Kept private so that subclasses have to pass a scene root through the public constructor.
      /// </summary>
      private SceneLoadBehaviour() {
      }

      protected AbstractSceneRoot _parentSceneRoot;

      public SceneLoadBehaviour(AbstractSceneRoot parentSceneRoot) {
         _parentSceneRoot = parentSceneRoot;
      }

      public abstract IEnumerator OnSceneLoad(string scenePath);
   }
}
