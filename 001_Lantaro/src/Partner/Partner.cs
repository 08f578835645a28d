/*
 * Enums for body input kinds, touchable body parts, and canvas group show and hide messages.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Partner 
{
    public enum BodyInputType
    {
        Click,
        StartDrag,
        Drag,
        EndDrag
    }

    public enum BodyPart
    {
        Head,
        Body,
        OnBedStudy
    }

    public enum CanvasGroupMessage
    {
        OnHide = 0,
        OnShow = 1,
    }
}
