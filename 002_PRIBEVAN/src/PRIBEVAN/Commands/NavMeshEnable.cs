/*
 * Switches on the NavMeshAgent component found on the command's game object so it can navigate
 * again.
 */
using UnityEngine;
using UnityEngine.AI;

namespace PRIBEVAN.Commands
{
  public class NavMeshEnable : AbstractTriggerableCommand
  {
    public NavMeshEnable(GameObject OrigCaller) : base(OrigCaller)
    {
    }
    protected override void RunInternal()
    {
      var _agent = gameObject.GetComponent<NavMeshAgent>();
      _agent.enabled = true;
    }
  }
}
