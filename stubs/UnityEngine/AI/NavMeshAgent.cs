// Stand-in for UnityEngine.AI.NavMeshAgent (Unity engine navigation) as data: Warp moves the object, nothing path-finds.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public Vector3 destination { get; set; }
        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            destination = newPosition;
            return true;
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}
