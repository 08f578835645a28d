using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN.Events
{
    /// <summary>
    /// A named group of gameObjects that messages can be dispatched to; a group can hold child groups.
    /// </summary>
    public class MessageDispatchGroup : IMessageDispatchGroup {
        #region Private Properties

        private readonly List<GameObject> _gameObjects;
        private readonly List<IMessageDispatchGroup> _childGroups;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new MessageDispatchGroup and implicitly associate it with the given owner.
        /// </summary>
        /// <param name="owner">The direct-owner of this dispatch group.</param>
        /// <param name="groupName">The group this is being associated with.</param>
        public MessageDispatchGroup( IMessageDispatchGroup owner, string groupName ) {
            GroupID    = groupName;
            Parent     = owner;
            _gameObjects  = new List<GameObject>();
            _childGroups  = new List<IMessageDispatchGroup>();
        }

        #endregion

        #region IMessageDispatchGroup Interface

        /// <summary>
        /// The immediate parent of the dispatch group; this can either be another a group or the root MessageManager.
        /// </summary>
        public IMessageDispatchGroup Parent { get; private set; }
        /// <summary>
        /// The name of the dispatchGroup
        /// </summary>
        public string GroupID       { get; private set; }
        /// <summary>
        /// Child dispatch groups of this object.
        /// </summary>
        public IEnumerable<IMessageDispatchGroup> ChildGroups { get { return _childGroups; } }
        /// <summary>
        /// Gameobjects listening to messages sent to this group.
        /// </summary>
        public IEnumerable<GameObject> GameObjects    { get { return _gameObjects; } }

        /// <summary>
        /// An Expression attempt
        /// </summary>
        /// <param name="thisGroup"></param>
        /// <param name="thatGameObject"></param>
        /// <returns></returns>
        public static MessageDispatchGroup operator +( MessageDispatchGroup thisGroup, GameObject thatGameObject ) {
            // The object goes straight into this group's own list.
            thisGroup.AddToDispatchGroup(thatGameObject);
            return thisGroup;
        }

        /// <summary>
        /// Adds the given gameObject to the dispatch group.
        /// </summary>
        /// <param name="gameObjects">Game objects to add</param>
        public IMessageDispatchGroup AddToDispatchGroup( params GameObject[] gameObjects ) {
            // Duplicates are skipped, so adding the same object twice leaves one entry.
            foreach ( var obj in gameObjects ) {
                if ( !_gameObjects.Contains(obj) ) {
                    _gameObjects.Add(obj);
                }
            }
            return this;
        }


        /// <summary>
        /// Creates a new dispatch group with the given name and gameObjects, and associated it with this group
        /// as the new dispatches direct owner. Returns the existing MessageDispatchGroup if one is found to be existing.
        /// </summary>
        /// <param name="name">The name of the group to create</param>
        /// <param name="gameObjects"></param>
        /// <returns></returns>
        public IMessageDispatchGroup AddDispatchGroup(string name, params GameObject[] gameObjects) {
            // Group names are looked up globally, so a name can exist only once across the whole
            // tree.
            IMessageDispatchGroup group = MessageManager.Instance[name];
            if ( group != null ) {
                // A name already owned by another parent is returned as is, and the given objects
                // are not added to it.
                if ( !ReferenceEquals(group.Parent, this) ) {
                    Log.Error("Events", "Tried to add event dispatch group but it was already existed on a different parent. Event groups must be globally unique: " + name);
                    return group;
                }
            } else {
                // The new group is owned by this group and registered in the global lookup.
                group = new MessageDispatchGroup(this, name);
                _childGroups.Add(group);
                MessageManager.Instance.RegisterGroup(group);
            }
            // The objects join the returned group and this group's own list, so a dispatch to
            // this group reaches them too.
            group.AddToDispatchGroup(gameObjects);
            foreach ( var obj in gameObjects ) {
                if ( !_gameObjects.Contains(obj) ) {
                    _gameObjects.Add(obj);
                }
            }
            return group;
        }
        #endregion
    }
}
