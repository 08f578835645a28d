/*
 * Adds a SetBoolProperty command to the inherited command list, which sets the selected global
 * property to the configured boolean value when that command is chosen.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// For unity editor use - manipulate game data from editor interface
/// </summary>
public class GamePropertyCommand : AbstractCommandHandler
{
    [Header("Command Params")]
    [GlobalProperty]
    [SerializeField]
    private string _propertyName;

    [SerializeField]
    private bool _boolValue;

    protected override Dictionary<string, ICommand> CreateCommandList()
    {
        var commands = base.CreateCommandList();

        // With no property name chosen, the command is left out, so it cannot be selected or run.
        if (!string.IsNullOrEmpty(_propertyName))
        { 
            commands.Add("SetBoolProperty", new SetBoolPropertyCommand(_propertyName, _boolValue));
        }
    
        return commands;
    }
}
