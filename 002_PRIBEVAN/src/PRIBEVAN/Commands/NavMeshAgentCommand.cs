/*
 * Handler offering three commands on a NavMeshAgent: teleport to a destination Transform, and
 * enable or disable the agent on the configured object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN.Commands
{
  public class NavMeshAgentCommand : AbstractCommandHandler
  {
    #region Private Members
    [Header("Command Params")]
    [Tooltip("The TargetObject to change")]
    [Context(UsedInContext = "Enable*|Disable*")]
    [SerializeField]
    private GameObject _gameObject;

    [Tooltip("Destination for NavMesh Teleport")]
    [SerializeField]
    private Transform _destinationTransform;
    #endregion

    #region Public Members
    public NavMeshAgentCommand() { }
    #endregion

    protected override Dictionary<string, ICommand> CreateCommandList()
    {
      var commands = base.CreateCommandList();

      // The destination is captured as a Transform, so its position is read at the moment of
      // teleporting.
      commands.Add("Triggerable/Teleport", new TeleportTriggerable(_destinationTransform));

      commands.Add("Triggerable/Enable", new NavMeshEnable(_gameObject));
      commands.Add("Triggerable/Disable", new NavMeshDisable(_gameObject));

      return commands;
    }
  }
}
