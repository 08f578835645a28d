/*
 * Command handler that, when run, opens the primary menu of the assigned MenuManager.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

public class MenuCommand : AbstractCommandHandler
{
    public enum CommandType
    {
        OpenPrimary
    }

    [SerializeField]
    private MenuManager _manager;

    [SerializeField]
    private CommandType _commandType;

    protected override void RunInternal()
    {
        _manager.OpenPrimaryMenu();
    }
}
