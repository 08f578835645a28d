using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// A custom message without arguments. The message interfaces derive from this, so they can
    /// be dispatched through ExecuteEvents.
    /// </summary>
    public interface ICustomMessage : IEventSystemHandler
    {
    }

    /// <summary>
    /// A custom message with one argument.
    /// </summary>
    public interface ICustomMessage<T0> : ICustomMessage
    {
    }

    /// <summary>
    /// A custom message with two arguments.
    /// </summary>
    public interface ICustomMessage<T0, T1> : ICustomMessage
    {
    }

    /// <summary>
    /// A custom message with three arguments.
    /// </summary>
    public interface ICustomMessage<T0, T1, T2> : ICustomMessage
    {
    }
}
