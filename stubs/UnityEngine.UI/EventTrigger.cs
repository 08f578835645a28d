// Stand-in for UnityEngine.EventSystems.EventTrigger (Unity UI): a list of entries (event type -> UnityEvent) run when this object gets that event
// (here a click or the end of a drag).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4,
        Drag = 5,
        Select = 9,
        Deselect = 10,
        BeginDrag = 13,
        EndDrag = 14,
        Submit = 15
    }

    /// <summary>
    /// Only clicks and drag ends reach the entries here, whereas Unity's EventTrigger handles every
    /// event type, so entries for PointerEnter, Drag, Submit and the rest never run.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IEndDragHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField]
        List<Entry> m_Delegates;

        public List<Entry> triggers
        {
            get => m_Delegates ??= new List<Entry>();
            set => m_Delegates = value;
        }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
                if (entry.eventID == id && entry.callback != null) entry.callback.Invoke(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);
    }
}
