/*
 * Starts play from a chapter: with the Main scene already loaded it only makes the enclosing
 * CanvasGroup transparent; otherwise it points the SceneLoader at the chapter save, clears the
 * rule data and starts loading.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Partner;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class ContinueGameFromChapter : MonoBehaviour, IRun
    {
        [SerializeField]
        [Chapter] private string ChapterName;

        public void Run()
        {           
            if (SceneService.IsSceneLoaded("Main"))
            {
                var canvas = gameObject.GetComponentInParent<CanvasGroup>();
                canvas.alpha = 0f;
            }
            else
            {
                var loader = FindObjectOfType<SceneLoader>();
                loader.nameOfSaveToLoad = ChapterName;
                loader.typeOfSaveToLoad = SaveEntryType.Chapter;
                GameRules<MyChildRules>.Instance.Clear();
                loader.StartLoad(true);
            }
        }
    }
}
