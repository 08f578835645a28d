// Stand-in for UnityEngine.AI.NavMeshAgent (Unity engine navigation) as data: Warp moves the object, nothing path-finds.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }
    }
}
