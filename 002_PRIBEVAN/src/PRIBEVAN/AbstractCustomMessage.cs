using System.Collections.Generic;
using PRIBEVAN.Events;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// An abstract base class for defining a custom message.
    /// Simple implement the ExecuteInterfaceMethod in your derived class
    /// and define the handling generated for the ICustomMessage
    /// interface.
    /// Consider using the Message.Custom&lt;&gt;() helpers provided
    /// instead of extending or instantiating your implementation.
    /// see: <see cref="Message"/>.Custom
    /// </summary>
    /// <typeparam name="TMessage">The type of the interface representing the message.</typeparam>
    /// <typeparam name="T0">The first type of argument sent.</typeparam>
    /// <typeparam name="T1">The second type of argument sent.</typeparam>
    /// <typeparam name="T2">The third type of argument sent.</typeparam>
    public abstract class AbstractCustomMessage<TMessage, T0, T1, T2> 
        : ICustomMessage<T0, T1, T2>
        where TMessage : ICustomMessage<T0, T1, T2>
    {
        /// <summary>
        /// Create data object used during OnMessagePacket execution to pass
        /// message arument(s) to interface.
        /// </summary>
        private MessageData<T0, T1, T2> _data;

        /// <summary>
        /// Execute the method generated on a message interface on a given
        /// handler object
        /// </summary>
        /// <param name="handler">The object handling the message.</param>
        /// <param name="eventData">The data generated for the event which can contain arguments</param>
        protected abstract void ExecuteInterfaceMethod(TMessage handler, MessageData<T0, T1, T2> eventData);
        
        /// <summary>
        /// Gets the message data and populates it ready for delivery
        /// </summary>
        /// <param name="arg1">The first argument to be delivered.</param>
        /// <param name="arg2">The secon argument to be delivered.</param>
        /// <param name="arg3">The third argument to be delivered.</param>
        /// <returns>The populated message data to execute method(s) on</returns>
        private MessageData<T0, T1, T2> GetCachedData(T0 arg1, T1 arg2, T2 arg3)
        {
            // One data object is created on first use and then reused for every later send, so
            // delivery allocates nothing after the first call.
            if (_data == null)
            {
                _data = new MessageData<T0, T1, T2>(arg1, arg2, arg3);
                return _data;
            }

            // This overwrites the shared instance in place. A handler that sends the same message
            // again from inside its callback changes the arguments that the remaining handlers of
            // the outer send will see.
            _data.Arg1 = arg1;
            _data.Arg2 = arg2;
            _data.Arg3 = arg3;
            return _data;
        }

        /// <summary>
        /// Deliver message in raw form via a collection of listeners
        /// </summary>
        /// <param name="listeners">The collection of listeners to deliver to.</param>
        /// <param name="arg1">The first argument to be delivered.</param>
        /// <param name="arg2">The secon argument to be delivered.</param>
        /// <param name="arg3">The third argument to be delivered.</param>
        public void DeliverTo(IEnumerable<TMessage> listeners, T0 arg1, T1 arg2, T2 arg3)
        {
            // Every listener in the loop receives the same data object. Listeners are called in
            // enumeration order, and a null entry is passed straight to ExecuteInterfaceMethod.
            var data = GetCachedData(arg1, arg2, arg3);
            foreach (var handler in listeners)
            {
                ExecuteInterfaceMethod(handler, data);
            }
        }

        /// <summary>
        /// Deliver to a single message via the associated message receiver
        /// interface.
        /// </summary>
        /// <param name="listener">The message receiver.</param>
        /// <param name="arg1">The first argument to be delivered.</param>
        /// <param name="arg2">The secon argument to be delivered.</param>
        /// <param name="arg3">The third argument to be delivered.</param>
        public void DeliverTo(TMessage listener, T0 arg1, T1 arg2, T2 arg3)
        {
            var data = GetCachedData(arg1, arg2, arg3);
            ExecuteInterfaceMethod(listener, data);
        }

        /// <summary>
        /// Broadcast self to all registered listeners that 
        /// implement the associated message receiver.
        /// </summary>
        /// <param name="arg1">The first argument to be delivered.</param>
        /// <param name="arg2">The secon argument to be delivered.</param>
        /// <param name="arg3">The third argument to be delivered.</param>
        public void Broadcast(T0 arg1, T1 arg2, T2 arg3)
        {
            // "root" is the group holding every registered object. Broadcasting is a DispatchTo
            // over that group, so objects that are not registered never receive the message.
            var targets = UnmanagedSingleton<MessageManager>.Instance.GetGroup("root").GameObjects;
            DispatchTo(targets, arg1, arg2, arg3);
        }

        /// <summary>
        /// Dispatches a message to to a collection of arbitary 
        /// game objects e.g. a message filtered collection of MonoBehaviour
        /// references. Only game objects with components that implement the
        /// source message listen interface will receive a message.
        /// </summary>
        /// <param name="targets">The target objects to receive the messages.</param>
        /// <param name="arg1">The first argument to be dispatched.</param>
        /// <param name="arg2">The secon argument to be dispatched.</param>
        /// <param name="arg3">The third argument to be dispatched.</param>
        public void DispatchTo(IEnumerable<GameObject> targets, T0 arg1, T1 arg2, T2 arg3)
        {
            // The data is filled once before the loop, so every target sees the same arguments
            // unless a handler sends this message again.
            var data = GetCachedData(arg1, arg2, arg3);
            // ExecuteEvents passes the data back as BaseEventData. The cast is valid because the
            // object passed to Execute below is always _data.
            ExecuteEvents.EventFunction<TMessage> onMessage = (handler, baseEventData) =>
            {
                ExecuteInterfaceMethod(handler, (MessageData<T0, T1, T2>) baseEventData);
            };
            // ExecuteEvents.Execute only calls components on each target that implement TMessage.
            // Targets without such a component are skipped silently.
            foreach (var target in targets)
            {
                // dispatch to each message explicitly
                ExecuteEvents.Execute(target, data, onMessage);
            }
        }

        /// <summary>
        /// Dispatches a message to to a single target object. Only game objects with components that
        /// implement the source message listen interface will receive a message.
        /// </summary>
        /// <param name="target">The target object to receive the message.</param>
        /// <param name="arg1">The first argument to be dispatched.</param>
        /// <param name="arg2">The secon argument to be dispatched.</param>
        /// <param name="arg3">The third argument to be dispatched.</param>
        public void DispatchTo(GameObject target, T0 arg1, T1 arg2, T2 arg3)
        {
            var data = GetCachedData(arg1, arg2, arg3);
            // A new closure is created on each call. It captures this instance and casts the event
            // data back to the typed container.
            ExecuteEvents.EventFunction<TMessage> onMessage = (handler, baseEventData) =>
            {
                ExecuteInterfaceMethod(handler, (MessageData<T0, T1, T2>) baseEventData);
            };
            ExecuteEvents.Execute(target, data, onMessage);
        }
    }

    /// <summary>
    /// An abstract base class for defining a custom message with two arguments.
    /// Simple implement the ExecuteInterfaceMethod in your derived class
    /// and define the handling generated for the ICustomMessage
    /// interface.
    /// Consider using the Message.Custom&lt;&gt;() helpers provided
    /// instead of extending or instantiating your implementation.
    /// see: <see cref="Message"/>.Custom
    /// </summary>
    /// <typeparam name="TMessage">The type of the interface representing the message.</typeparam>
    /// <typeparam name="T0">The first type of argument sent.</typeparam>
    /// <typeparam name="T1">The second type of argument sent.</typeparam>
    public abstract class AbstractCustomMessage<TMessage, T0, T1> 
        : ICustomMessage<T0, T1>
        where TMessage : ICustomMessage<T0, T1>
    {
        /// <summary>
        /// Create data object used during OnMessagePacket execution to pass
        /// message arument(s) to interface.
        /// </summary>
        private MessageData<T0, T1> _data;

        /// <summary>
        /// Execute the method generated on a message interface on a given
        /// handler object
        /// </summary>
        /// <param name="handler">The object handling the message.</param>
        /// <param name="eventData">The data generated for the event which can contain arguments</param>
        protected abstract void ExecuteInterfaceMethod(TMessage handler, MessageData<T0, T1> eventData);
        
        /// <summary>
        /// Gets the message data and populates it ready for delivery
        /// </summary>
        /// <param name="arg1">The first argument to be delivered.</param>
        /// <param name="arg2">The secon argument to be delivered.</param>
        /// <returns>The populated message data to execute method(s) on</returns>
        private MessageData<T0, T1> GetCachedData(T0 arg1, T1 arg2)
        {
            // Same reuse rule as the three-argument version: the first send allocates, and later
            // sends overwrite Arg1 and Arg2 in place.
            if (_data == null)
            {
                _data = new MessageData<T0, T1>(arg1, arg2);
                return _data;
            }

            _data.Arg1 = arg1;
            _data.Arg2 = arg2;
            return _data;
        }

        /// <summary>
        /// Deliver message in raw form via a collection of listeners
        /// </summary>
        /// <param name="listeners">The collection of listeners to deliver to.</param>
        /// <param name="arg1">The first argument to be delivered.</param>
        /// <param name="arg2">The secon argument to be delivered.</param>
        public void DeliverTo(IEnumerable<TMessage> listeners, T0 arg1, T1 arg2)
        {
            // All listeners share one data object, so a send made again from inside a handler
            // changes the arguments for the listeners still to run.
            var data = GetCachedData(arg1, arg2);
            foreach (var handler in listeners)
            {
                ExecuteInterfaceMethod(handler, data);
            }
        }

        /// <summary>
        /// Deliver to a single message via the associated message receiver
        /// interface.
        /// </summary>
        /// <param name="listener">The message receiver.</param>
        /// <param name="arg1">The first argument to be delivered.</param>
        /// <param name="arg2">The secon argument to be delivered.</param>
        public void DeliverTo(TMessage listener, T0 arg1, T1 arg2)
        {
            var data = GetCachedData(arg1, arg2);
            ExecuteInterfaceMethod(listener, data);
        }

        /// <summary>
        /// Broadcast self to all registered listeners that 
        /// implement the associated message receiver.
        /// </summary>
        /// <param name="arg1">The first argument to be delivered.</param>
        /// <param name="arg2">The secon argument to be delivered.</param>
        public void Broadcast(T0 arg1, T1 arg2)
        {
            // Sends to every object in the "root" group. Only components implementing TMessage are
            // called.
            var targets = UnmanagedSingleton<MessageManager>.Instance.GetGroup("root").GameObjects;
            DispatchTo(targets, arg1, arg2);
        }

        /// <summary>
        /// Dispatches a message to to a collection of arbitary 
        /// game objects e.g. a message filtered collection of MonoBehaviour
        /// references. Only game objects with components that implement the
        /// source message listen interface will receive a message.
        /// </summary>
        /// <param name="targets">The target objects to receive the messages.</param>
        /// <param name="arg1">The first argument to be dispatched.</param>
        /// <param name="arg2">The secon argument to be dispatched.</param>
        public void DispatchTo(IEnumerable<GameObject> targets, T0 arg1, T1 arg2)
        {
            var data = GetCachedData(arg1, arg2);
            // The cast back to MessageData<T0, T1> holds because Execute is always given this
            // instance's _data.
            ExecuteEvents.EventFunction<TMessage> onMessage = (handler, baseEventData) =>
            {
                ExecuteInterfaceMethod(handler, (MessageData<T0, T1>) baseEventData);
            };
            // Targets are visited in enumeration order, and each one gets the same shared data
            // object.
            foreach (var target in targets)
            {
                // dispatch to each message explicitly
                ExecuteEvents.Execute(target, data, onMessage);
            }
        }

        /// <summary>
        /// Dispatches a message to to a single target object. Only game objects with components that
        /// implement the source message listen interface will receive a message.
        /// </summary>
        /// <param name="target">The target object to receive the message.</param>
        /// <param name="arg1">The first argument to be dispatched.</param>
        /// <param name="arg2">The secon argument to be dispatched.</param>
        public void DispatchTo(GameObject target, T0 arg1, T1 arg2)
        {
            var data = GetCachedData(arg1, arg2);
            ExecuteEvents.EventFunction<TMessage> onMessage = (handler, baseEventData) =>
            {
                ExecuteInterfaceMethod(handler, (MessageData<T0, T1>) baseEventData);
            };
            ExecuteEvents.Execute(target, data, onMessage);
        }
    }

    /// <summary>
    /// An abstract base class for defining a custom message with one argument.
    /// Simple implement the ExecuteInterfaceMethod in your derived class
    /// and define the handling generated for the ICustomMessage
    /// interface.
    /// Consider using the Message.Custom&lt;&gt;() helpers provided
    /// instead of extending or instantiating your implementation.
    /// see: <see cref="Message"/>.Custom
    /// </summary>
    /// <typeparam name="TMessage">The type of the interface representing the message.</typeparam>
    /// <typeparam name="T0">The first type of argument sent.</typeparam>
    public abstract class AbstractCustomMessage<TMessage, T0> 
        : ICustomMessage<T0>
        where TMessage : ICustomMessage<T0>
    {
        /// <summary>
        /// Create data object used during OnMessagePacket execution to pass
        /// message arument(s) to interface.
        /// </summary>
        private MessageData<T0> _data;

        /// <summary>
        /// Execute the method generated on a message interface on a given
        /// handler object
        /// </summary>
        /// <param name="handler">The object handling the message.</param>
        /// <param name="eventData">The data generated for the event which can contain arguments</param>
        protected abstract void ExecuteInterfaceMethod(TMessage handler, MessageData<T0> eventData);
        
        /// <summary>
        /// Gets the message data and populates it ready for delivery
        /// </summary>
        /// <param name="arg1">The first argument to be delivered.</param>
        /// <returns>The populated message data to execute method(s) on</returns>
        private MessageData<T0> GetCachedData(T0 arg1)
        {
            // The first send allocates the data object, and later sends only overwrite Arg1.
            if (_data == null)
            {
                _data = new MessageData<T0>(arg1);
                return _data;
            }

            _data.Arg1 = arg1;
            return _data;
        }

        /// <summary>
        /// Deliver message in raw form via a collection of listeners
        /// </summary>
        /// <param name="listeners">The collection of listeners to deliver to.</param>
        /// <param name="arg1">The first argument to be delivered.</param>
        public void DeliverTo(IEnumerable<TMessage> listeners, T0 arg1)
        {
            // One shared data object serves the whole loop.
            var data = GetCachedData(arg1);
            foreach (var handler in listeners)
            {
                ExecuteInterfaceMethod(handler, data);
            }
        }

        /// <summary>
        /// Deliver to a single message via the associated message receiver
        /// interface.
        /// </summary>
        /// <param name="listener">The message receiver.</param>
        /// <param name="arg1">The first argument to be delivered.</param>
        public void DeliverTo(TMessage listener, T0 arg1)
        {
            var data = GetCachedData(arg1);
            ExecuteInterfaceMethod(listener, data);
        }

        /// <summary>
        /// Broadcast self to all registered listeners that 
        /// implement the associated message receiver.
        /// </summary>
        /// <param name="arg1">The first argument to be delivered.</param>
        public void Broadcast(T0 arg1)
        {
            // Broadcasting is the same as dispatching to the "root" group's game objects.
            var targets = UnmanagedSingleton<MessageManager>.Instance.GetGroup("root").GameObjects;
            DispatchTo(targets, arg1);
        }

        /// <summary>
        /// Dispatches a message to to a collection of arbitary 
        /// game objects e.g. a message filtered collection of MonoBehaviour
        /// references. Only game objects with components that implement the
        /// source message listen interface will receive a message.
        /// </summary>
        /// <param name="targets">The target objects to receive the messages.</param>
        /// <param name="arg1">The first argument to be dispatched.</param>
        public void DispatchTo(IEnumerable<GameObject> targets, T0 arg1)
        {
            var data = GetCachedData(arg1);
            // ExecuteEvents hands back the data typed as BaseEventData, so the closure casts it to
            // MessageData<T0>.
            ExecuteEvents.EventFunction<TMessage> onMessage = (handler, baseEventData) =>
            {
                ExecuteInterfaceMethod(handler, (MessageData<T0>) baseEventData);
            };
            foreach (var target in targets)
            {
                // dispatch to each message explicitly
                ExecuteEvents.Execute(target, data, onMessage);
            }
        }

        /// <summary>
        /// Dispatches a message to to a single target object. Only game objects with components that
        /// implement the source message listen interface will receive a message.
        /// </summary>
        /// <param name="target">The target object to receive the message.</param>
        /// <param name="arg1">The first argument to be dispatched.</param>
        public void DispatchTo(GameObject target, T0 arg1)
        {
            var data = GetCachedData(arg1);
            ExecuteEvents.EventFunction<TMessage> onMessage = (handler, baseEventData) =>
            {
                ExecuteInterfaceMethod(handler, (MessageData<T0>) baseEventData);
            };
            ExecuteEvents.Execute(target, data, onMessage);
        }
    }
    
    /// <summary>
    /// An abstract base class for defining a custom message with one argument.
    /// Simple implement the ExecuteInterfaceMethod in your derived class
    /// and define the handling generated for the ICustomMessage
    /// interface.
    /// Consider using the Message.Custom&lt;&gt;() helpers provided
    /// instead of extending or instantiating your implementation.
    /// see: <see cref="Message"/>.Custom
    /// </summary>
    /// <typeparam name="TMessage">The type of the interface representing the message.</typeparam>
    public abstract class AbstractCustomMessage<TMessage> 
        : ICustomMessage
        where TMessage : ICustomMessage
    {
        /// <summary>
        /// Create data object used during OnMessagePacket execution to pass
        /// message arument(s) to interface.
        /// </summary>
        private MessageData _data;

        /// <summary>
        /// Execute the method generated on a message interface on a given
        /// handler object
        /// </summary>
        /// <param name="handler">The object handling the message.</param>
        protected abstract void ExecuteInterfaceMethod(TMessage handler);
        
        /// <summary>
        /// Gets the message data and populates it ready for delivery
        /// </summary>
        /// <returns>The populated message data to execute method(s) on</returns>
        private MessageData GetCachedData()
        {
            // The argument-free message still needs an event data object for
            // ExecuteEvents.Execute. It is created once and then reused.
            return _data ?? (_data = new MessageData());
        }
        
        /// <summary>
        /// Broadcast self to all registered listeners that 
        /// implement the associated message receiver.
        /// </summary>
        public void Broadcast()
        {
            var targets = UnmanagedSingleton<MessageManager>.Instance.GetGroup("root").GameObjects;
            DispatchTo(targets);
        }

        /// <summary>
        /// Deliver message in raw form via a collection of listeners
        /// </summary>
        /// <param name="listeners">The collection of listeners to deliver to.</param>
        public void DeliverTo(IEnumerable<TMessage> listeners)
        {
            // The data object is fetched here but not passed on, since an argument-free handler
            // method takes no data.
            var data = GetCachedData();
            foreach (var handler in listeners)
            {
                ExecuteInterfaceMethod(handler);
            }
        }

        /// <summary>
        /// Deliver to a single message via the associated message receiver
        /// interface.
        /// </summary>
        /// <param name="listener">The message receiver.</param>
        public void DeliverTo(TMessage listener)
        {
            var data = GetCachedData();
            ExecuteInterfaceMethod(listener);
        }

        /// <summary>
        /// Dispatches a message to to a collection of arbitary 
        /// game objects e.g. a message filtered collection of MonoBehaviour
        /// references. Only game objects with components that implement the
        /// source message listen interface will receive a message.
        /// </summary>
        /// <param name="targets">The target objects to receive the messages.</param>
        public void DispatchTo(IEnumerable<GameObject> targets)
        {
            var data = GetCachedData();
            // The closure ignores baseEventData because the interface method takes no arguments.
            ExecuteEvents.EventFunction<TMessage> onMessage = (handler, baseEventData) =>
            {
                ExecuteInterfaceMethod(handler);
            };
            foreach (var target in targets)
            {
                // dispatch to each message explicitly
                ExecuteEvents.Execute(target, data, onMessage);
            }
        }

        /// <summary>
        /// Dispatches a message to to a single target object. Only game objects with components that
        /// implement the source message listen interface will receive a message.
        /// </summary>
        /// <param name="target">The target object to receive the message.</param>
        public void DispatchTo(GameObject target)
        {
            var data = GetCachedData();
            ExecuteEvents.EventFunction<TMessage> onMessage = (handler, baseEventData) =>
            {
                ExecuteInterfaceMethod(handler);
            };
            ExecuteEvents.Execute(target, data, onMessage);
        }
    }
}
