using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN.Events
{
    /// <summary>
    /// Sends messages to groups or game objects; args are passed as they are, so their order must
    /// match what the receivers expect.
    /// </summary>
    public interface IMessageDispatcher
    {
        /// <summary>
        /// Dispatch the specified message AFA (and including) the given gameObject.
        /// This uses a dispatch target to identify which gameObject(s) to target.
        /// </summary>
        /// <param name="group">Group.</param>
        void Dispatch( IMessageDispatchGroup group, params object[] args );

        /// <summary>
        /// Dispatch the specified message AFA (and including) the given gameObject.
        /// This uses a dispatch target to identify which gameObject(s) to target.
        /// </summary>
        /// <param name="gameObjects">Game objects.</param>
        void Dispatch( IEnumerable<GameObject> gameObjects, params object[] args );

        /// <summary>
        /// Dispatch the specified message AFA (and including) the given gameObject.
        /// This uses a dispatch target to identify which gameObject(s) to target.
        /// </summary>
        /// <param name="gameObject">Game object.</param>
        void Dispatch( GameObject gameObject, params object[] args );
    }
}
