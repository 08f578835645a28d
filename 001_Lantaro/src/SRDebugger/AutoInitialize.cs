/*
 * Initializes SRDebugger automatically at game start, but only when its settings enable both the
 * debugger and auto-loading.
 */
using UnityEngine;

namespace SRDebugger
{
    public static class AutoInitialize
    {
        [RuntimeInitializeOnLoadMethod]
        public static void OnLoad()
        {
            if (Settings.Instance.IsEnabled && Settings.Instance.AutoLoad)
            {
                SRDebug.Init();
            }
        }
    }
}
