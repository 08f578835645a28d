using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN.Events
{
    /// <summary>
    /// Named, tree-shaped group of game objects that messages can be sent to.
    /// </summary>
    public interface IMessageDispatchGroup
    {
        /// <summary>
        /// Gets the identifier for this group. Each group has an ID so that it can be retrieved.
        /// </summary>
        /// <value>The identifier.</value>
        string GroupID { get; }

        /// <summary>
        /// Gets the parent group (if any) which this group is child of.
        /// </summary>
        /// <value>The parent.</value>
        IMessageDispatchGroup Parent { get; }

        /// <summary>
        /// Gets the game objects associated to this instance. 
        /// </summary>
        /// <value>The game object.</value>
        IEnumerable<GameObject> GameObjects { get; }

        /// <summary>
        /// Gets the child groups associated to this instance. 
        /// </summary>
        /// <value>The game object.</value>
        IEnumerable<IMessageDispatchGroup> ChildGroups { get; }

        /// <summary>
        /// Adds the game object to the dispatcher.
        /// </summary>
        /// <returns>The game object to the dispatcher.</returns>
        /// <param name="gameObjects">Game objects.</param>
        IMessageDispatchGroup AddToDispatchGroup( params GameObject[] gameObjects );

        /// <summary>
        /// Adds a dispatch group which is a child of this instance, allowing individual targetting.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="gameObjects">Game objects.</param>
        IMessageDispatchGroup AddDispatchGroup( string name, params GameObject[] gameObjects );
    }
}
