namespace PRIBEVAN
{
    /// <summary>
    /// Marks a struct that is sent as a message packet to IMessagePacketReceiver components.
    /// </summary>
    public interface IMessagePacketData
    {
    }

    /// <summary>
    /// Base of the typed packet receivers; packets are dispatched to it through ExecuteEvents.
    /// </summary>
    public interface IMessagePacketReceiver : UnityEngine.EventSystems.IEventSystemHandler
    {
    }
}
