/*
 * Switches off the NavMeshAgent component on the command's game object, stopping it from
 * navigating until it is enabled again.
 */
using UnityEngine;
using UnityEngine.AI;

namespace PRIBEVAN.Commands
{
  public class NavMeshDisable : AbstractTriggerableCommand
  {
    public NavMeshDisable(GameObject OrigCaller) : base(OrigCaller)
    {
    }

    protected override void RunInternal()
    {
      var _agent = gameObject.GetComponent<NavMeshAgent>();
      _agent.enabled = false;
    }
  }
}
