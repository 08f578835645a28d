/*
 * Warps the NavMeshAgent on the object the command runs against to a destination Transform's
 * position, logging an error when the warp fails.
 */
using UnityEngine;
using UnityEngine.AI;

namespace PRIBEVAN.Commands
{
  public class TeleportTriggerable : AbstractTriggerableCommand
  {
    private Transform _destinationTransform;

    public TeleportTriggerable(Transform destinationTransform) : base(null)
    {
      _destinationTransform = destinationTransform;
    }

    protected override void RunInternal()
    {
      // The agent is fetched anew on every run.
      var _agent = gameObject.GetComponent<NavMeshAgent>();
      if (_agent.Warp(_destinationTransform.position))
      {
      }
      else
      {
        Log.Error("AGENT","FAILED teleporting NavMeshAgent "+_agent.name+" to "+_destinationTransform.position);
      }
    }
  }
}
