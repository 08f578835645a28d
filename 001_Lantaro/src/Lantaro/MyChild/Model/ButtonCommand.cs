/*
 * Adds two commands that turn a Button's interactable flag on or off. They use the serialized
 * button or, when none is assigned, the Button on the same GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PRIBEVAN.Commands;
namespace Lantaro.MyChild.Model
{
    public class ButtonCommand : AbstractToggleableCommandHandler
    {
        [Tooltip("The button used by ButtonCommands (Uses the first button found on the GameObject unless specified)"), SerializeField, Header("Command Params")]
        private Button _button;

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            Dictionary<string, ICommand> commands = base.CreateCommandList();

            Button button = this._button != null ? this._button : this.gameObject.GetComponent<Button>();

            // With no button found, the base commands come back unchanged, so the Button/ entries
            // simply don't exist.
            if (button == null)
            {
                return commands;
            }

            commands.Add("Button/Interactable", new ButtonInteractableCommand(button, true));
            commands.Add("Button/NonInteractable", new ButtonInteractableCommand(button, false));
            return commands;
        }
    }

}
