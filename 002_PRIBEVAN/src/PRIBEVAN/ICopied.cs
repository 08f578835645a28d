/*
 * An event system handler with one Copied callback, so it can be a target for Unity's
 * ExecuteEvents.
 */
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    public interface ICopied : IEventSystemHandler
    {
        void Copied();
    }
}
