using System;
using System.Collections.Generic;
using PRIBEVAN.Events;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// The message helper class that enables strongly typed messages.
    /// * Strongly typed IDs via enum dispatched/broadcast to interfaces for quick dispatching to specific handlers
    /// * Strongly typed packets via interfaces for encapsulation of information that is passed in the message
    /// </summary>
    public static class Message
    {
        /// <summary>
        /// One MessageData is shared by every enum-ID and packet dispatch. It only exists to
        /// satisfy ExecuteEvents.Execute, and the real payload travels in the closures.
        /// </summary>
        private static MessageData _sMessageData;
        /// <summary>
        /// Keyed by receiver interface type. In the code shown, nothing ever adds to this cache, so
        /// the lookup in DispatchPacketInternal always misses.
        /// </summary>
        private static Dictionary<Type, Delegate> _sFunctors;
        /// <summary>
        /// Holds one instance per custom message type, so every Custom&lt;T&gt;() call for a given
        /// type returns the same object, along with its shared data.
        /// </summary>
        private static Dictionary<Type, ICustomMessage> _sMessages;

        /// <summary>
        /// The caches are created lazily, so the first use from any entry point sets them up. The
        /// checks are not synchronised, so this should be called from one thread.
        /// </summary>
        private static void InitialiseCache()
        {
            if (_sMessageData == null)
            {
                _sMessageData = new MessageData();
            }

            if (_sFunctors == null)
            {
                _sFunctors = new Dictionary<Type, Delegate>();
            }

            if (_sMessages == null)
            {
                _sMessages = new Dictionary<Type, ICustomMessage>();
            }
        }

        /// <summary>
        /// Gets an instance of a custom message to be, generally
        /// user implemented. 
        /// NOTE: the custom message must have a public, parameterless constructor
        /// that is allow for construction via generic 'new()' constraint
        /// </summary>
        /// <typeparam name="TMessage">Message to find.</typeparam>
        /// <returns>Either the new or existing instance of the message.</returns>
        public static TMessage Custom<TMessage>()
            where TMessage : class, ICustomMessage, new()
        {
            InitialiseCache();
            
            var type = typeof(TMessage);
            // The first request for a type constructs it through new(). Later requests return the
            // cached instance.
            if (!_sMessages.ContainsKey(type))
            {
                _sMessages.Add(type, new TMessage());
            }
            // This cast cannot fail, because the entry for this key was always added as a
            // TMessage.
            return (TMessage)_sMessages[type];
        }
        
        /// <summary>
        /// Broadcast a message to all registered listeners that 
        /// implement the associated message receiver.
        /// </summary>
        /// <typeparam name="TMessageID">Enum type representing the different messages.</typeparam>
        /// <param name="messageID">The message identifier.</param>
        public static void Broadcast<TMessageID>(TMessageID messageID)
            where TMessageID : struct, IConvertible, IFormattable
        {
            // Sends to every registered object in the "root" group. Only components implementing
            // IMessageReceiver<TMessageID> for this exact enum type are called.
            var targets = UnmanagedSingleton<MessageManager>.Instance.GetGroup("root").GameObjects;
            DispatchToMany(targets, messageID);
        }

        /// <summary>
        /// Dispatches a message to to a collection of arbitary 
        /// game objects e.g. a message filtered collection of MonoBehaviour
        /// references. Only game objects with components that implement the
        /// source message listen interface will receive a message.
        /// </summary>
        /// <typeparam name="TMessageID">Enum type representing the different messages.</typeparam>
        /// <param name="targets">The target objects to receive the messages.</param>
        /// <param name="messageID">The source message identifier.</param>
        public static void DispatchToMany<TMessageID>(IEnumerable<GameObject> targets, TMessageID messageID)
            where TMessageID : struct, IConvertible, IFormattable
        {
            // abstract casting to optimised types
            if (targets is IList<GameObject> targetsList)
            {
                // Indexing an IList avoids the enumerator a foreach over IEnumerable may allocate.
                // The count is read once, so the loop relies on the list not growing or shrinking
                // while handlers run.
                var count = targetsList.Count;
                for (var i = 0; i < count; i++)
                {
                    DispatchInternal(targetsList[i], messageID);
                }

                return;
            }
            
            // Any other enumerable is walked with foreach. A handler that changes the underlying
            // collection during the walk may make the enumerator throw.
            foreach (var target in targets)
            {
                // dispatch to each message explicitly, 
                DispatchInternal(target, messageID);
            }
        }
        
        /// <summary>
        /// Dispatches a message to to a single target object. Only game objects with components that
        /// implement the source message listen interface will receive a message.
        /// </summary>
        /// <typeparam name="TMessageID">Enum type representing the different messages.</typeparam>
        /// <param name="target">The target object to receive the message.</param>
        /// <param name="messageID">The source message identifier.</param>
        public static void DispatchTo<TMessageID>(GameObject target, TMessageID messageID)
            where TMessageID : struct, IConvertible, IFormattable
        {
            DispatchInternal(target, messageID);
        }

        /// <summary>
        /// Dispatches a message to to a collection of arbitary 
        /// message receivers e.g. a message filtered collection of MonoBehaviour
        /// references.
        /// </summary>
        /// <typeparam name="TMessageID">Enum type representing the different messages.</typeparam>
        /// <param name="targets">The target message receivers to receive the messages.</param>
        /// <param name="messageID">The source message identifier.</param>
        public static void DeliverToMany<TMessageID>(IEnumerable<IMessageReceiver<TMessageID>> targets, TMessageID messageID)
            where TMessageID : struct, IConvertible, IFormattable
        {
            // abstract casting to optimised types
            if (targets is IList<IMessageReceiver<TMessageID>> targetsList)
            {
                // Same IList fast path as DispatchToMany. Here handlers are called directly, with
                // no component lookup on a GameObject.
                var count = targetsList.Count;
                for (var i = 0; i < count; i++)
                {
                    // A null entry in the list throws here, because OnMessage is called on it
                    // directly.
                    targetsList[i].OnMessage(messageID);
                }

                return;
            }
            
            foreach (var target in targets)
            {
                // dispatch to each message explicitly, 
                target.OnMessage(messageID);
            }
        }
        
        /// <summary>
        /// Dispatches a message via a message receiver interface. 
        /// </summary>
        /// <typeparam name="TMessageID">Enum type representing the different messages.</typeparam>
        /// <param name="target">The target message receiver to receive the messages.</param>
        /// <param name="messageID">The source message identifier.</param>
        public static void DeliverTo<TMessageID>(IMessageReceiver<TMessageID> target, TMessageID messageID)
            where TMessageID : struct, IConvertible, IFormattable
        {
            target.OnMessage(messageID);
        }
        
        /// <summary>
        /// Dispatch the internal message 
        /// </summary>
        /// <typeparam name="TMessageID">Enum type representing the different messages.</typeparam>
        /// <param name="target">The target object to receive the message.</param>
        /// <param name="id">The source message identifier.</param>
        private static void DispatchInternal<TMessageID>
            (GameObject target, TMessageID id)
            where TMessageID : struct, IConvertible, IFormattable
        {
            // This only creates the shared data object. Unlike InitialiseCache, it leaves the
            // other caches untouched.
            if (_sMessageData == null)
            {
                _sMessageData = new MessageData();
            }
            
            // The lambda captures id, so each dispatch allocates a closure. The shared data object
            // itself carries nothing.
            ExecuteEvents.Execute<IMessageReceiver<TMessageID>>(
                target,
                _sMessageData,
                (handler, baseEventData) => { handler.OnMessage(id); });
        }
        
        /// <summary>
        /// Broadcast a message to all registered listeners that 
        /// implement the associated message receiver.
        /// </summary>
        /// <typeparam name="TMessageID">Enum type representing the different messages.</typeparam>
        /// <typeparam name="T0">The type for a first generic argument to send</param>
        /// <param name="messageID">The message identifier.</param>
        /// <param name="arg1">The first generic argument to send.</param>
        public static void Broadcast<TMessageID, T0>(TMessageID messageID, T0 arg1)
            where TMessageID : struct, IConvertible, IFormattable
        {
            // Broadcasting with one argument reaches only components implementing
            // IMessageReceiver<TMessageID, T0> with exactly these type arguments.
            var targets = UnmanagedSingleton<MessageManager>.Instance.GetGroup("root").GameObjects;
            DispatchToMany(targets, messageID, arg1);
        }

        /// <summary>
        /// Dispatches a message to to a collection of arbitary 
        /// game objects e.g. a message filtered collection of MonoBehaviour
        /// references. Only game objects with components that implement the
        /// source message listen interface will receive a message.
        /// </summary>
        /// <typeparam name="TMessageID">Enum type representing the different messages.</typeparam>
        /// <typeparam name="T0">The type for a first generic argument to send</param>
        /// <param name="targets">The target objects to receive the messages.</param>
        /// <param name="messageID">The message identifier.</param>
        /// <param name="arg1">The first generic argument to send.</param>
        public static void DispatchToMany<TMessageID, T0>(IEnumerable<GameObject> targets, TMessageID messageID, T0 arg1)
            where TMessageID : struct, IConvertible, IFormattable
        {
            // abstract casting to optimised types
            if (targets is IList<GameObject> targetsList)
            {
                // The IList fast path reads the count once. The collection must stay unchanged
                // while handlers run.
                var count = targetsList.Count;
                for (var i = 0; i < count; i++)
                {
                    DispatchInternal(targetsList[i], messageID, arg1);
                }

                return;
            }
            
            foreach (var target in targets)
            {
                // dispatch to each message explicitly, 
                DispatchInternal(target, messageID, arg1);
            }
        }
        
        /// <summary>
        /// Dispatches a message to to a single target object. Only game objects with components that
        /// implement the source message listen interface will receive a message.
        /// </summary>
        /// <typeparam name="TMessageID">Enum type representing the different messages.</typeparam>
        /// <typeparam name="T0">The type for a first generic argument to send</param>
        /// <param name="target">The target object to receive the message.</param>
        /// <param name="messageID">The source message identifier.</param>
        /// <param name="arg1">The first generic argument to send.</param>
        public static void DispatchTo<TMessageID, T0>(GameObject target, TMessageID messageID, T0 arg1)
            where TMessageID : struct, IConvertible, IFormattable
        {
            DispatchInternal(target, messageID, arg1);
        }

        /// <summary>
        /// Deliver to a collection of arbitary 
        /// message receivers e.g. a message filtered collection of MonoBehaviour
        /// references.
        /// </summary>
        /// <typeparam name="TMessageID">Enum type representing the different messages.</typeparam>
        /// <typeparam name="T0">The type for a first generic argument to send</param>
        /// <param name="targets">The target message receivers to receive the messages.</param>
        /// <param name="messageID">The source message identifier.</param>
        /// <param name="arg1">The first generic argument to send.</param>
        public static void DeliverToMany<TMessageID, T0>(IEnumerable<IMessageReceiver<TMessageID, T0>> targets, TMessageID messageID, T0 arg1)
            where TMessageID : struct, IConvertible, IFormattable
        {
            // abstract casting to optimised types
            if (targets is IList<IMessageReceiver<TMessageID, T0>> targetsList)
            {
                var count = targetsList.Count;
                for (var i = 0; i < count; i++)
                {
                    targetsList[i].OnMessage(messageID, arg1);
                }

                return;
            }
            
            foreach (var target in targets)
            {
                // dispatch to each message explicitly, 
                target.OnMessage(messageID, arg1);
            }
        }
        
        /// <summary>
        /// Dispatches a message to to a single target message receiver.
        /// </summary>
        /// <typeparam name="TMessageID">Enum type representing the different messages.</typeparam>
        /// <typeparam name="T0">The type for a first generic argument to send</param>
        /// <param name="target">The target message receivers to receive the messages.</param>
        /// <param name="messageID">The source message identifier.</param>
        /// <param name="arg1">The first generic argument to send.</param>
        public static void DeliverTo<TMessageID, T0>(IMessageReceiver<TMessageID, T0> target, TMessageID messageID, T0 arg1)
            where TMessageID : struct, IConvertible, IFormattable
        {
            target.OnMessage(messageID, arg1);
        }

        /// <summary>
        /// Dispatch the internal message 
        /// </summary>
        /// <typeparam name="TMessageID">Enum type representing the different messages.</typeparam>
        /// <typeparam name="T0">The type for a first generic argument to send</param>
        /// <param name="target">The target object to receive the message.</param>
        /// <param name="id">The source message identifier.</param>
        /// <param name="arg1">The first generic argument to send.</param>
        private static void DispatchInternal<TMessageID, T0>
            (GameObject target, TMessageID id, T0 arg1)
            where TMessageID : struct, IConvertible, IFormattable
        {
            if (_sMessageData == null)
            {
                _sMessageData = new MessageData();
            }
            
            // The closure captures both id and arg1, so a value-type arg1 is copied into it and is
            // not boxed.
            ExecuteEvents.Execute<IMessageReceiver<TMessageID, T0>>(
                target,
                _sMessageData,
                (handler, baseEventData) => { handler.OnMessage(id, arg1); });
        }

        /// <summary>
        /// Broadcast a packet to all registered listeners that 
        /// implement the message receiver of the given packet type.
        /// </summary>
        /// <typeparam name="TData">Strongly typed struct packet for a message.</typeparam>
        /// <param name="data">The data.</param>
        public static void BroadcastPacket<TData>(TData data)
            where TData : struct, IMessagePacketData
        {
            // Packets are matched by type. A component must implement
            // IMessagePacketReceiver<TData> for this exact struct type.
            var targets = UnmanagedSingleton<MessageManager>.Instance.GetGroup("root").GameObjects;
            DispatchPacketToMany(targets, data);
        }
        
        /// <summary>
        /// Dispatches a message to to a collection of arbitary 
        /// game objects e.g. a message filtered collection of MonoBehaviour
        /// references. Only game objects with components that implement the
        /// source packet message listen interface will receive a message.
        /// </summary>
        /// <typeparam name="TData">Strongly typed struct packet for a message.</typeparam>
        /// <param name="targets">The target objects to receive the messages.</param>
        /// <param name="data">The data.</param>
        public static void DispatchPacketToMany<TData>(IEnumerable<GameObject> targets, TData data)
            where TData : struct, IMessagePacketData
        {
            // abstract casting to optimised types
            if (targets is IList<GameObject> targetsList)
            {
                // The packet struct is passed by value, so each target gets its own copy. Changes
                // a handler makes do not reach the other targets.
                var count = targetsList.Count;
                for (var i = 0; i < count; i++)
                {
                    DispatchPacketInternal(targetsList[i], data);
                }

                return;
            }
            
            foreach (var target in targets)
            {
                // dispatch to each message explicitly, 
                DispatchPacketInternal(target, data);
            }
        }
        
        /// <summary>
        /// Dispatches a message to to a single target object. Only game objects with components that
        /// implement the source packet message listen interface will receive a message.
        /// </summary>
        /// <typeparam name="TData">Type of the data.</typeparam>
        /// <param name="target">The target object to receive the message.</param>
        /// <param name="data">The data.</param>
        public static void DispatchPacketTo<TData>(GameObject target, TData data)
            where TData : struct, IMessagePacketData
        {
            DispatchPacketInternal(target, data);
        }
        
        /// <summary>
        /// Deliver to packet to a collection of listeners implementing 
        /// the associated packet message receiver.
        /// </summary>
        /// <typeparam name="TData">Type of the data.</typeparam>
        /// <param name="targets">The target message receivers to receive the messages.</param>
        /// <param name="data">The data.</param>
        public static void DeliverPacketToMany<TData>(IEnumerable<IMessagePacketReceiver<TData>> targets, TData data)
            where TData : struct, IMessagePacketData
        {
            // abstract casting to optimised types
            if (targets is IList<IMessagePacketReceiver<TData>> targetsList)
            {
                var count = targetsList.Count;
                for (var i = 0; i < count; i++)
                {
                    targetsList[i].OnMessagePacket(data);
                }

                return;
            }
            
            foreach (var target in targets)
            {
                // dispatch to each message explicitly, 
                target.OnMessagePacket(data);
            }
        }
        
        /// <summary>
        /// Deliver a packet to a message receiver interface instance that has
        /// a corresponding packet message receiver.
        /// </summary>
        /// <typeparam name="TData">Type of the data.</typeparam>
        /// <param name="target">The target message receivers to receive the message.</param>
        /// <param name="data">The data.</param>
        public static void DeliverPacketTo<TData>(IMessagePacketReceiver<TData> target, TData data)
            where TData : struct, IMessagePacketData
        {
            target.OnMessagePacket(data);
        }
        
        /// <summary>
        /// Dispatch the internal packet message 
        /// </summary>
        /// <param name="target">The target object to receive the message.</param>
        /// <param name="data">The data.</param>
        private static void DispatchPacketInternal<TData>
            (GameObject target, TData data)
            where TData : struct, IMessagePacketData
        {
            // This is needed because _sFunctors is read below, and _sMessageData must exist before
            // Execute.
            InitialiseCache();
            
            ExecuteEvents.EventFunction<IMessagePacketReceiver<TData>> onMessagePacket;
            var type = typeof(IMessagePacketReceiver<TData>);
            // A cached delegate would have to be an EventFunction for this exact TData. The cast
            // below throws if one of another type was stored under this key.
            if (_sFunctors.ContainsKey(type))
            {
                onMessagePacket = (ExecuteEvents.EventFunction<IMessagePacketReceiver<TData>>) _sFunctors[type];
            }
            else
            {
                // A fresh closure capturing this packet is built on every dispatch, and it is not
                // stored in _sFunctors.
                onMessagePacket = (handler, baseEventData) => { handler.OnMessagePacket(data); };
            }
            // Execute calls every component on the target that implements the packet receiver
            // interface.
            ExecuteEvents.Execute(target, _sMessageData, onMessagePacket);
        }

        /// <summary>
        /// Executes a packet message specialised call - make sure the data sent is a struct
        /// to avoid allocations.
        /// </summary>
        /// <typeparam name="TData">Type of the data.</typeparam>
        /// <param name="handler">The handler.</param>
        /// <param name="baseEventData">The base event data.</param>
        /// <param name="data">The data.</param>
        private static void ExecuteDispatch<TData>
            (IMessagePacketReceiver<TData> handler, BaseEventData baseEventData, TData data)
            where TData : struct, IMessagePacketData
        {
            // The packet is delivered directly. The event data argument is not used.
            handler.OnMessagePacket(data);
        }
    }
}
