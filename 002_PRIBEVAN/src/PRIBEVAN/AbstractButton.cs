/*
 * Base for Unity UI buttons that belong to a panel. It pairs the required Button with the nearest
 * AbstractPanel, checks at awake that an onClick action is set, lets callers toggle
 * interactability, and leaves Run empty for subclasses.
 */
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.UI;

namespace PRIBEVAN
{
    [RequireComponent(typeof(Button))]
    public abstract class AbstractButton : AbstractUIElement, ICommand, IRun
    {
        [SerializeField]
        protected Button _button;

        [SerializeField]
        protected AbstractPanel _panel;

        protected override void OnReset()
        {
            _button = GetComponent<Button>();

            // _panel is filled only when it is empty, so a panel assigned in the inspector is
            // kept; GetComponentInParent also checks this GameObject.
            if (_panel == null)
                _panel = GetComponentInParent<AbstractPanel>();
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            Log.ErrorIf("Navigation", _button == null, "Navigation button does not have a button assigned in the inspector", gameObject);
            Log.ErrorIf("Navigation", _button == null || _button.onClick.GetPersistentEventCount() == 0, "Button does not have an onclick action assigned", gameObject);
        }

        public void SetInteractable(bool isInteractable = true)
        {
            if (_button != null)
                _button.interactable = isInteractable;
        }

        public virtual void Run()
        {
        }
    }
}
