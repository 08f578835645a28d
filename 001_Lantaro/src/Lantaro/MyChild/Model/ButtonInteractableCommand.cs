/*
 * Command that sets a UI Button's interactable flag to a value fixed at construction.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild.Model
{
	public class ButtonInteractableCommand : AbstractTriggerableCommand
    {
        private readonly Button _target;
        private readonly bool _value;
        
        /// <summary>
        /// The button's GameObject becomes the base target, so a null button throws here rather
        /// than when the command runs.
        /// </summary>
        public ButtonInteractableCommand(Button target, bool value): base(target.gameObject)
        {
            _target = target;
            _value = value;
        }
        
        protected override void RunInternal()
        {
            _target.interactable = _value;
        }
    }
}
