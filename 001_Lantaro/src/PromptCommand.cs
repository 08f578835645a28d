/*
 * Command handler that offers one "Run prompt" command, which runs the serialized prompt name
 * through RunPromptCommand on the handler's GameObject.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

public class PromptCommand : AbstractCommandHandler
{
    [SerializeField] private string _promptToRun;

    protected override Dictionary<string, ICommand> CreateCommandList()
    {
        var commandList = base.CreateCommandList();
        commandList.Add("Run prompt", new Lantaro.MyChild.Model.RunPromptCommand(GameObject, _promptToRun));
        return commandList;
    }
}
