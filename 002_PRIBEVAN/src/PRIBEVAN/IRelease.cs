/*
 * An event system handler with a single Release callback.
 */
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    public interface IRelease : IEventSystemHandler
    {
        void Release();
    }
}
