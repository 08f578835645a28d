/*
 * Shows or hides a UI panel instantly through its CanvasGroup, switching alpha, interaction and
 * raycast blocking together and then raising OnEnabled or OnDisabled. The nearest parent
 * CanvasPanel is looked up on awake or reset and exposed through ParentCanvas, and the panel
 * registers itself with Game.
 */
using UnityEngine;
using PRIBEVAN;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    /// <summary>
    /// MultiScene Panel. For simplicity, only fades between enabled and disabled.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class MultiScenePanel : AbstractPanel
    {
        CanvasPanel _parentCanvas;

        public UnityEvent OnEnabled;
        public UnityEvent OnDisabled;

        bool _hasSetInitialState;
        bool _currentEnabledValue;

        public CanvasPanel ParentCanvas
        {
            get { return _parentCanvas; }
        }

        protected override void OnAwake()
        {
            base.OnAwake();

            Initialise();
        }

        protected override void OnReset()
        {
            base.OnReset();

            Initialise();
        }

        protected override void Initialise()
        {
            base.Initialise();

            // Only searched when unset, so a reset keeps a parent that was already found.
            if (_parentCanvas == null)
            {
                _parentCanvas = GetComponentInParent<CanvasPanel>();
            }
        }

        protected override void OnRegister()
        {
            base.OnRegister();

            Game.Register(this);
        }

        public override void SetEnabled(bool value)
        {
            // Pending Invoke calls on this behaviour are cancelled first, even when the request
            // below turns out to be a repeat.
            if (IsInvoking())
            {
                CancelInvoke();
            }

            // Repeats of the current value are ignored, but only after the first call, so the very
            // first SetEnabled always applies its state and fires its event.
            if (value == _currentEnabledValue && _hasSetInitialState)
            {
                return;
            }

            _hasSetInitialState = true;

            _currentEnabledValue = value;

            if (value)
            {
                TestEnable();

            }
            else
            {
                TestDisable();
            }

        }

        void TestEnable()
        {
            CanvasGroup.alpha = 1;
            CanvasGroup.interactable = true;
            CanvasGroup.blocksRaycasts = true;

            if (OnEnabled != null)
            {
                OnEnabled.Invoke();
            }
        }

        void TestDisable()
        {
            CanvasGroup.alpha = 0;
            CanvasGroup.interactable = false;
            CanvasGroup.blocksRaycasts = false;

            if (OnDisabled != null)
            {
                OnDisabled.Invoke();
            }
        }
    }
}
