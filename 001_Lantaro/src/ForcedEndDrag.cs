/*
 * Tracks whether a drag is under way through StartedDragging and StoppedDragging, and lets
 * CancelDragOnTarget send an end-drag to targetEventTrigger only while one is.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.EventSystems;

public class ForcedEndDrag : ManagedBehaviour
{
    public EventTrigger targetEventTrigger;

    private bool _startedDragging;

    public void StartedDragging()
    {
        _startedDragging = true;
    }

    public void StoppedDragging()
    {
        _startedDragging = false;
    }

    public void CancelDragOnTarget()
    {
        if (targetEventTrigger != null  && _startedDragging )
            targetEventTrigger.OnEndDrag(new PointerEventData(EventSystem.current));
    }
}
