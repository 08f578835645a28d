/*
 * Command handler that adds "Lock" and "Unlock" commands for one serialized navigation name, both
 * targeting the handler's own GameObject.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public class NavigationCommand : AbstractCommandHandler
    {

        [Navigation, SerializeField]
        private string navigation;

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            // Base entries are kept. Adding a key that already exists would throw, because
            // Dictionary.Add rejects duplicates.
            var commandList = base.CreateCommandList();
            commandList.Add("Lock", new Model.LockNavigationCommand(GameObject, navigation));
            commandList.Add("Unlock", new Model.UnlockNavigationCommand(GameObject, navigation));
            return commandList;
        }
	}
}
