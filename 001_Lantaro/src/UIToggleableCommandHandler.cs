/*
 * Extends the base toggleable command table with two UI commands looked up by name, both
 * constructed with this handler.
 */
using System.Collections.Generic;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;



public class UIToggleableCommandHandler : AbstractToggleableCommandHandler
{
	protected override Dictionary<string, ICommand> CreateCommandList()
	{
		var d = base.CreateCommandList();
		// Dictionary.Add throws ArgumentException if the base table already has either key.
		d.Add("UI/EnableNavigationButtons", new EnableNavigationCommand(this));
		d.Add("UI/DisableNavigationCommand", new DisableNavigationCommand(this));
		return d;
	}
}
