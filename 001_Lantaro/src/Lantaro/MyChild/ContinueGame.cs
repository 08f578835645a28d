/*
 * Resumes play: if the Main scene is already loaded the enclosing CanvasGroup is made fully
 * transparent, otherwise the scene's SceneLoader starts loading, and in both cases game time
 * detection continues.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class ContinueGame : MonoBehaviour, IRun
    {
        public void Run()
        {
            if (SceneService.IsSceneLoaded("Main"))
            {
                Debug.Log("Main Success!");
                var canvas = gameObject.GetComponentInParent<CanvasGroup>();
                canvas.alpha = 0f;
            }
            else
            {
                Debug.Log("Main failed!");
                var loader = FindObjectOfType<SceneLoader>();
                loader.StartLoad(true);
            }
            GameTimeDetection.GameTimeContinue();
        }
    }
}
