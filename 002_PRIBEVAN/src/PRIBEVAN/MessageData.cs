using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// Message data container with 3 custom arguments.
    /// </summary>
    /// <typeparam name="T0">The type for the first generic argument.</param>
    /// <typeparam name="T1">The type for the second generic argument.</param>
    /// <typeparam name="T2">The type for the third generic argument.</param>
    public class MessageData<T0, T1, T2> : MessageData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:PRIBEVAN.MessageData`3"/> class.
        /// </summary>
        /// <param name="data">The first argument data.</param>
        /// <param name="data2">The second argument data.</param>
        /// <param name="data3">The third argument data.</param>
        internal MessageData(T0 data, T1 data2, T2 data3)
        {
            // The constructor is internal, so only code in this assembly, such as the message base
            // classes, creates these containers. Other code reads the arguments through the public
            // getters.
            this.Arg1 = data;
            this.Arg2 = data2;
            this.Arg3 = data3;
        }
        
        /// <summary>
        /// The first argument data.
        /// </summary>
        public T0 Arg1 { get; internal set; }
        
        /// <summary>
        /// The second argument data.
        /// </summary>
        public T1 Arg2 { get; internal set; }
        
        /// <summary>
        /// The third argument data.
        /// </summary>
        public T2 Arg3 { get; internal set; }
    }
    
    /// <summary>
    /// Message data container with 2 custom arguments.
    /// </summary>
    /// <typeparam name="T0">The type for the first generic argument.</param>
    /// <typeparam name="T1">The type for the second generic argument.</param>
    public class MessageData<T0, T1> : MessageData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:PRIBEVAN.MessageData`2"/> class.
        /// </summary>
        /// <param name="data">The first argument data.</param>
        /// <param name="data2">The second argument data.</param>
        internal MessageData(T0 data, T1 data2)
        {
            // The setters are internal, so only this assembly can overwrite the arguments when a
            // cached container is reused.
            this.Arg1 = data;
            this.Arg2 = data2;
        }
        
        /// <summary>
        /// The first argument data.
        /// </summary>
        public T0 Arg1 { get; internal set; }
        
        /// <summary>
        /// The second argument data.
        /// </summary>
        public T1 Arg2 { get; internal set; }
    }

    /// <summary>
    /// Message data container with 1 custom argument.
    /// </summary>
    /// <typeparam name="T0">The type for the first generic argument.</param>
    public class MessageData<T0> : MessageData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:PRIBEVAN.MessageData`1"/> class.
        /// </summary>
        /// <param name="data">The first argument data.</param>
        internal MessageData(T0 data)
        {
            // The single-argument container follows the same rule: it is built once and then
            // overwritten on each send.
            this.Arg1 = data;
        }
        
        /// <summary>
        /// The first argument data.
        /// </summary>
        public T0 Arg1 { get; internal set; }
    }
    
    /// <summary>
    /// Event data for a message. Using this helps avoid boxing 
    /// via reuse of base class.
    /// </summary>
    public class MessageData : BaseEventData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:PRIBEVAN.MessageData"/> class.
        /// </summary>
        public MessageData() : base(EventSystem.current)
        {
            
        }
    }
}
