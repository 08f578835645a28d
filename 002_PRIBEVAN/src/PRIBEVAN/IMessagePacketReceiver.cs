using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// Typed packet receiver; the packet must be a struct, so it is passed by value and the
    /// receiver cannot change the sender's copy.
    /// </summary>
    public interface IMessagePacketReceiver<TPacketData> : IMessagePacketReceiver
        where TPacketData : struct, IMessagePacketData
    {
        /// <summary>
        /// Provides a way to register messages which are not tied to a single class,
        /// but can be received by multiple different types. Due to its type being a
        /// <see cref="IMessagePacketData"/> it can receive packets which come in with
        /// addtional parameters.
        /// </summary>
        /// <param name="data"></param>
        void OnMessagePacket( TPacketData data );
    }

    /// <summary>
    /// Provides a way to register messages which are not tied to a single class,
    /// but can be received by multiple different types. The type defined as TMessageID
    /// should be a constant, which could be any type, but it is recommended to make use of enums.
    /// Using and enum signifies the ability to parse the type from params in a simple way. 
    /// </summary>
    public interface IMessageReceiver<TMessageID> : IEventSystemHandler
        where TMessageID : struct, System.IConvertible, System.IFormattable
    {
        /// <summary>
        /// Receives a bare message ID with no data attached.
        /// </summary>
        void OnMessage( TMessageID type );
    }

    /// <summary>
    /// Provides a way to register messages which are not tied to a single class,
    /// but can be received by multiple different types. The type defined as TMessageID
    /// should be a constant, which could be any type, but it is recommended to make use of enums.
    /// Using and enum signifies the ability to parse the type from params in a simple way.
    /// The method accepts a first parameter. 
    /// </summary>
    public interface IMessageReceiver<TMessageID, T0> : IEventSystemHandler
        where TMessageID : struct, System.IConvertible, System.IFormattable
    {
        /// <summary>
        /// Receives a message ID together with a single argument.
        /// </summary>
        void OnMessage( TMessageID type, T0 arg1 );
    }
}
