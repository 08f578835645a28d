/*
 * Shows an integer global property in a text field, using a configurable format string. Once the
 * game has loaded, either already at start or later through OnGameLoaded, it subscribes to changes
 * of the named property and also shows the current value right away.
 */
using TMPro;
using UnityEngine;
using PRIBEVAN;
using System;

namespace Lantaro.MyChild
{
    public class DisplayProperty : ManagedBehaviour
    {
        [GlobalProperty]
        [SerializeField]
        private string _buttonStatePropertyName;

        [SerializeField]
        private string _displayFormat;

        public TextMeshProUGUI textField;

        private int _value;

        protected override void OnStart()
        {
            base.OnStart();
            if (ServiceManager.Instance.FinishedPulse)
            {
                OnGameLoadedInternal();
            }
        }

        private void OnGameLoadedInternal()
        {
            GlobalProperties.Register(_buttonStatePropertyName, UpdateValue);
            Debug.LogError(" 金币名:  "+ _buttonStatePropertyName);
            UpdateValue(GlobalProperties.Instance[_buttonStatePropertyName]);
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            OnGameLoadedInternal();
        }

        private void UpdateValue(GameProperty Property)
        {
            if (textField == null)
            {
                return;
            }

            try
            {
                // If reading the value as int throws, the last good value is shown again, or 0 if
                // none was ever read.
                _value = Property.Get<int>();
            }
            catch (Exception)
            {
                Log.Warn("Caught exception when trying to get value for " + _buttonStatePropertyName);
            }

            // For example, format N0 shows 1234 as 1,234 under an English culture.
            textField.text = _value.ToString(_displayFormat);
        }
    }
}
