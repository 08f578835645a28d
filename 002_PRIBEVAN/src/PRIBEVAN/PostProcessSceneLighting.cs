/*
 * A scene post-processing step whose Process method does nothing.
 */
using PRIBEVAN.Scenes;
using UnityEngine;

namespace PRIBEVAN {
   public class PostProcessSceneLighting : IPostProcessSceneBehaviour {
      public PostProcessSceneLighting() {
      }

      public void Process() {
      }
   }
}
