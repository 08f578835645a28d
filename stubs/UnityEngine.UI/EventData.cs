// Stand-in for the UnityEngine.EventSystems event data (Unity UI): BaseEventData, PointerEventData and RaycastResult.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        // The event system may be null (none in the scene); nothing here reads it.
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        /// <summary>What the pointer hit (the host sets gameObject to the object it clicks).</summary>
        public RaycastResult pointerCurrentRaycast { get; set; }
        public Vector2 position { get; set; }
        public InputButton button { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
