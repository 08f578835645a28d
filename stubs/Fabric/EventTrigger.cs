// Stand-in for Fabric.EventTrigger (Fabric audio middleware): a component that posts its event name.
using UnityEngine;

namespace Fabric
{
    public class EventTrigger : MonoBehaviour
    {
        public string _eventName;

        public void PostEvent()
        {
            EventManager.Instance.PostEvent(_eventName, gameObject);
        }
    }
}
