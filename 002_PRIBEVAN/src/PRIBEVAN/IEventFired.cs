/*
 * An event system handler that receives a message string through EventFired.
 */
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    public interface IEventFired : IEventSystemHandler
    {
        void EventFired( string message );
    }
}
