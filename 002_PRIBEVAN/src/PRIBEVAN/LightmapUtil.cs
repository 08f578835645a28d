/*
 * Holds a lightmap asset folder path and a scene post-process hook whose body does no work beyond
 * an editor check.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PRIBEVAN
{
    public static class LightmapUtil
    {
        public const string OldLightmapsFolderAssetPath = "Assets/LightmapData/";

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void PostProcessScene()
        {
            if (!Application.isEditor)
                return;
        }
    }
}
