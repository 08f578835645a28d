/*
 * Warps an object's NavMeshAgent to a destination Transform's current position, logging an error
 * if the warp fails.
 */
using UnityEngine;
using UnityEngine.AI;

namespace PRIBEVAN.Commands
{
  public class Teleport : AbstractCommand
  {
    private Transform _destinationTransform;
    private NavMeshAgent _agent;

    public Teleport(GameObject gameObject, Transform destinationTransform) : base(null)
    {
      // The agent is looked up once at construction, not on each run.
      _agent = gameObject.GetComponent<NavMeshAgent>();
      _destinationTransform = destinationTransform;
    }

    protected override void RunInternal()
    {
      if (!_agent.Warp(_destinationTransform.position))
      {
        Log.Error("AGENT", "FAILED teleporting NavMeshAgent " + _agent.name + " to " + _destinationTransform.position);
      }
    }
  }
}
