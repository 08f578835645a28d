/*
 * An event system handler with a single Selected callback.
 */
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    public interface ISelected : IEventSystemHandler
    {
        void Selected();
    }
}
