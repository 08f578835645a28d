using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Panel that makes its `CanvasGroup` fully opaque on awake and logs, at error level, each time
    /// it is enabled or disabled.
    /// </summary>
    public class LoadingPanel : AbstractPanel
    {

        public RectTransform objectToRotate;
        Coroutine _coroutine;

        protected override void OnAwake()
        {
            // Alpha is set before the base class's awake logic runs.
            var canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 1;
            base.OnAwake();
        }

        protected override void OnDisabling()
        {
            base.OnDisabling();
            
            Log.Error("Disabling Loading panel");
        }

        protected override void OnEnabling()
        {
            base.OnEnabling();

            Log.Error("Enabling Loading panel");
        }
    }
}
