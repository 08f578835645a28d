/*
 * Adds an "ApplicationQuit" entry, wrapping this handler's GameObject, to the inherited command
 * table.
 */
using PRIBEVAN.Commands;
using System.Collections.Generic;
using Lantaro.MyChild;

namespace Lantaro.MyChild.Model
{
    public class QuitApp : AbstractCommandHandler
    {
        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            var commands = base.CreateCommandList();

            // Dictionary.Add throws if the base table already holds this key.
            commands.Add("ApplicationQuit", new ApplicationQuitCommand(GameObject));

            return commands;
        }
    }
}
