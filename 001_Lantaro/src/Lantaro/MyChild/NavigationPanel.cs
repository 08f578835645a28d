using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Utils;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class NavigationPanel : AbstractPanel
    {
        /// <summary>
        /// Just a check to make sure the amount of buttons is correct...
        /// </summary>
        [SerializeField]
        private int numOfButtons;
        private Dictionary<string, NavigationButton> _buttons;

        protected override void OnAwake()
        {
            // Rebuilds the lookup only when the button dictionary or the canvas group has not been
            // set yet.
            if (_buttons == null || _canvasGroup == null) Reset();
        }

        protected override void OnStart()
        {
            Game.Register(this, true);
        }

        /// <summary>
        /// Currently for internal use only, as we disable buttons, we may want to make
        /// Buttons more self-aware if it requires an update/notification.
        /// </summary>
        public void DisableAllButtons()
        {
            // Only buttons stored in the dictionary are changed; buttons skipped for having no
            // scene keep their state.
            foreach (KeyValuePair<string, NavigationButton> button in _buttons)
            {
                button.Value.SetState(ButtonState.Disabled);
            }
        }
        /// <summary>
        /// Currently for internal use only, as we enable buttons, we may want to make
        /// Buttons more self-aware if it requires an update/notification.
        /// </summary>
        public void EnableAllButtons()
        {
            foreach (KeyValuePair<string, NavigationButton> button in _buttons)
            {
                button.Value.SetState(ButtonState.Active);
            }
        }

        /// <summary>
        /// Unity also calls Reset in the editor when the component is reset, so the button list is
        /// refreshed there too.
        /// </summary>
        void Reset()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
            _buttons = new Dictionary<string, NavigationButton>();
            List<NavigationButton> buttons = new List<NavigationButton>();
            // Only direct children are scanned; buttons deeper in the hierarchy are ignored.
            foreach (Transform child in gameObject.transform)
            {
                GameObject childGameObject = child.gameObject;
                NavigationButton navigationButton = childGameObject.GetComponent<NavigationButton>();
                if (navigationButton != null)
                {
                    buttons.Add(navigationButton);
                }
            }
            foreach (NavigationButton button in buttons)
            {
                if (!string.IsNullOrEmpty(button.NavigateToScene))
                {
                    // Buttons are keyed by scene, so buttons sharing a scene occupy a single
                    // entry.
                    _buttons.AddOrUpdate(button.NavigateToScene, button);
                }
                else
                {
                    Log.Error("Navigation", "Couldn't add button did not specify a scene to navigate to.", button.gameObject);
                    continue;
                }
            }

            // Overwrites the Inspector value with the number of buttons that were stored.
            numOfButtons = _buttons.Count;

        }
    }
}
