/*
 * Base for message types that deliver a call to Unity objects. The public Dispatch overloads
 * accept one object, a sequence or a group, skip null objects, and hand each target to
 * DispatchInternal, which a subclass overrides to invoke its handler. Every dispatch passes the
 * same lazily created MessageData, held in a static field shared by all dispatcher types.
 * Exceptions thrown while dispatching are caught and logged rather than reaching the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN.Events
{
    public class BaseMessageDispatcher : IMessageDispatcher
    {
        protected MessageManager Manager { get { return UnmanagedSingleton<MessageManager>.Instance; } }

        internal static MessageData _staticMessageData;

        MessageData StaticMessageData
        {
            get
            {
                // It will literally set and return the value in one line. Do not remove
                if (_staticMessageData != null)
                    return _staticMessageData;

                return _staticMessageData = new MessageData();
            }
        }

        /// <summary>
        /// Checks the exact runtime type of one argument by reference equality, so an argument
        /// whose type derives from expectedType fails. An empty array fails before any indexing.
        /// The log key combines the dispatcher type with argIndex.
        /// </summary>
        protected bool ValidateMessageArg(object[] args, int argIndex, Type expectedType)
        {
            // Ensure the message arguments is the same type
            if (args.Length == 0)
            {                
                Log.ErrorOnce("Messenger", this.GetType() + ".TypeError.ArgNum:" + argIndex, "Wrong Message Type! Message : " + this.GetType() + " has NO arguments! When it was supposed to have at least" +
                    argIndex + " of type: " + expectedType, null);

                return false;
            }
            else if (!object.ReferenceEquals(expectedType, args[argIndex].GetType()))
            {
                // incorrect parameter typing
                Log.ErrorOnce("Messenger", this.GetType() + ".TypeError.ArgNum:" + argIndex, "Wrong Message Type! Message : " + this.GetType() + " argument [" + argIndex + "] had type-mismatch '" + args[argIndex].GetType() + "'!" +
                    " Expected type: " + expectedType, null);

                return false;
            }
                
            return true;
        }
        
        /// <summary>
        /// The try wraps the whole loop, so an exception on one target stops delivery to the rest
        /// of the sequence.
        /// </summary>
        public void Dispatch(IEnumerable< GameObject> gameObjects, params object[] args)
        {
            try
            {
                foreach(var obj in gameObjects)
                {
                    if (obj != null)
                        DispatchInternal(obj, StaticMessageData, args);
                }
            }
            catch(Exception ex)
            {
                Log.Error("Messenger", "Failed to execute event message - event parameters were incorrect for message: " + this.GetType() + ". Exception follows:\n" + ex.Message + "\n" + ex.StackTrace);
            }
        }

        public void Dispatch(GameObject gameObject, params object[] args)
        {
            try
            {
                if (gameObject != null)
                    DispatchInternal(gameObject, StaticMessageData, args);
            }
            catch(Exception ex)
            {
                Log.Error("Messenger", "Failed to execute event message - event parameters were incorrect for message: " + this.GetType() + ". Exception follows:\n" + ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// A null group is logged and ignored; otherwise its GameObjects go through the sequence
        /// overload.
        /// </summary>
        public void Dispatch(IMessageDispatchGroup group, params object[] args)
        {
            if (group == null)
            {
                Log.Error("Messenger", "'MessageDispatchGroup' object was null.");
                return;
            }

            Dispatch(group.GameObjects, args);            
        }
       
        /// <summary>
        /// Reached only when a subclass does not override this method. The exception is caught and
        /// logged by the calling Dispatch, not raised to its caller.
        /// </summary>
        protected virtual void DispatchInternal(GameObject target, MessageData eventData, params object[] args)
        {
            throw new NotImplementedException("The subclass of MessageDispatcher did not override the method: 'DispatchInternal'. This must be implement and execute the event with the correct parameters for the Custom Message: " + this.GetType());
        }
    }
}
