/*
 * Replaces the inherited press behaviour: Run only toggles the panel, with no activity check,
 * sound or events.
 */
using PRIBEVAN;
using PRIBEVAN.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Lantaro.MyChild
{
    public class OptionsButton : NavigationButton
    {

        public override void Run()
        {
            if (_panel != null)
            {
                _panel.ToggleEnabled();
            }
        }
    }
}
