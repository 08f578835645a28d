// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI): the current event system; nothing gets selected here.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        /// <summary>The first enabled event system, or null when none is in the scene.</summary>
        public static EventSystem current
        {
            get => s_Systems.Count > 0 ? s_Systems[0] : null;
            set
            {
                int i = s_Systems.IndexOf(value);
                if (i > 0)
                {
                    s_Systems.RemoveAt(i);
                    s_Systems.Insert(0, value);
                }
            }
        }

        public GameObject currentSelectedGameObject => null;

        /// <summary>Host-facing: the object the pointer is over (no screen raycasting here; the host sets it, e.g. while it
        /// sends a click). IsPointerOverGameObject answers from it.</summary>
        public GameObject pointerOverGameObject { get; set; }

        public bool IsPointerOverGameObject() => pointerOverGameObject != null && pointerOverGameObject.activeInHierarchy;

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Systems.Contains(this)) s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            base.OnDisable();
        }
    }
}
