using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PRIBEVAN.Events
{
    /// <summary>
    /// Messenger container for dispatching unity events to any listeners. Also contains the root MessageDispatchGroup.
    /// </summary>
	public class MessageManager : UnmanagedSingleton<MessageManager>, ISingleton, IMessageDispatchGroup {
		#region Public Member Properties

		/// <summary>
		/// This is a global index based off of the message group name, that accesses the different event dispatch groups.
		/// </summary>
		/// <param name="name"></param>
		public IMessageDispatchGroup this[ string name ] {
			get {
				// Returns null before the singleton is valid, so callers that chain on the result
				// will throw a NullReferenceException.
				if ( !UnmanagedSingleton<MessageManager>.ValidateInstance() ) {
					return null;
				}

				// A missing name is logged with every known name and returns null rather than
				// throwing.
				if ( _allGroups.ContainsKey(name) ) {
					return _allGroups[name];
				} else {
					Log.Error("Messenger", "Indexer did not have a MessageDispatchGroup named '" + name + "'. Available groups are: " + string.Join(", ", _allGroups.Keys.ToArray()));
					return null;
				}
			}
		}

		#endregion

		#region Public Member Methods(Constants)

		public const string RootGroupName = "root";

		#endregion

		#region Private Singleton Members

		/// <summary>
		/// One dispatcher per message type, created lazily by GetDispatcher.
		/// </summary>
		private Dictionary<Type, IMessageDispatcher> _dispatchers;
		private Dictionary<string, IMessageDispatchGroup> _allGroups;
		private List<GameObject> _gameObjects;
		private List<IMessageDispatchGroup> _childGroups;
		private List<string> _messageNames;
		private List<Type> _messageTypes;

		#endregion

		#region Event Methods

		public MessageManager() {
		}

		/// <summary>
		/// Sets up the lookup tables and registers this manager as the root dispatch group.
		/// </summary>
		public override void OnInitialise() {
			_dispatchers = new Dictionary<Type, IMessageDispatcher>();
			_allGroups   = new Dictionary<string, IMessageDispatchGroup>();

			_gameObjects = new List<GameObject>();
			_childGroups = new List<IMessageDispatchGroup>();

			GroupID      = RootGroupName;

			// The root registers under "root", so broadcasts become dispatches to that group name.
			_allGroups.Add(GroupID, this);
		}
        #endregion

        /// <summary>
		/// Perhaps convenient method that allows grabbing arbitrary groups via a loop up table instead of traversing the graph of dispatch parents?
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public IMessageDispatchGroup GetGroup( string name ) {
		    IMessageDispatchGroup group;
		    // Unlike the indexer, this skips the instance check and does not log a missing name.
		    if ( this._allGroups.TryGetValue( name, out group ) ) {
		        return group;
		    }
		    return null;
		}

		#region Statics

		public List<string> MessageNames {
			get {
				// Built once and cached; dispatcher types added later do not show up in this list.
				if ( _messageNames != null ) {
					return _messageNames;
				}
				_messageNames = new List<string>();
				var msgList = _dispatchers.Keys.ToList();
				for ( int i = 0; i < msgList.Count; i++ ) {
					_messageNames.Add(msgList[i].ToString());
				}
				return _messageNames;
			}
		}

		public List<Type> MessageTypes {
			get {
				// Cached on first read, so later dispatcher types are missing, as with
				// MessageNames.
				if ( _messageTypes != null ) {
					return _messageTypes;
				}
				_messageTypes = new List<Type>(_dispatchers.Keys.ToList());
				return _messageTypes;
			}
		}

		public IMessageDispatcher GetDispatcher<TMessage>() where TMessage : class, IMessageDispatcher, new() {
			Type msgType = typeof(TMessage);
			// The first request for a type takes the shared instance from the static factory, so
			// every manager uses the same dispatcher object.
			if ( !_dispatchers.ContainsKey(msgType) ) {
				var newMessageInstance = ( TMessage )StaticMessageDispatchFactory.GetDispatcher<TMessage>();
				if ( newMessageInstance != null ) {
					_dispatchers.Add(msgType, newMessageInstance);
				} else {
					Log.Error("Messenger", "MessageManager does not contain a dispatcher for the type: " + msgType);
					return null;
				}
			}
			return _dispatchers[msgType];
		}

		public List<IMessageDispatcher> GetDispatchers() {
			if ( !UnmanagedSingleton<MessageManager>.ValidateInstance() ) {
				return new List<IMessageDispatcher>();
			}
			return _dispatchers.Values.ToList();
		}

		public static IMessageDispatcher GetDispatcherStatic<TMessage>() where TMessage : class, IMessageDispatcher, new() {
			return UnmanagedSingleton<MessageManager>.Instance.GetDispatcher<TMessage>();
		}

		/// <typeparam name="TMessage">the message's type that you're broadcasting</typeparam>
		/// <param name="args">these are paramters to your message that it may need to pass along, the order really matters! Each message you create has a defined protocol/parameter order</param>
		public static void BroadcastStatic<TMessage>( params object[] args ) where TMessage : class, IMessageDispatcher, new() {
			// Broadcasting is just a dispatch to the root group.
			DispatchStatic<TMessage>(RootGroupName, args);
		}

		/// <summary>
		/// Will broadcast the particular message to everything that contains the dispatch group that is passed in as an argument.
		/// </summary>
		/// <typeparam name="TMessage"></typeparam>
		/// <param name="groupName"></param>
		/// <param name="args"></param>
		public static void DispatchStatic<TMessage>( string groupName, params object[] args ) where TMessage : class, IMessageDispatcher, new() {
			// An unknown group name is logged and the message is dropped; nothing throws.
			if ( UnmanagedSingleton<MessageManager>.Instance._allGroups.ContainsKey(groupName) ) {
				UnmanagedSingleton<MessageManager>.Instance.DispatchInternal<TMessage>(UnmanagedSingleton<MessageManager>.Instance._allGroups[groupName], args);
			} else {
				Log.Error("Messenger", "Group does not exist for: " + groupName);
			}
		}

		private void DispatchInternal<TMessage>( IMessageDispatchGroup group = null, params object[] args ) where TMessage : class, IMessageDispatcher, new() {
			// A null group falls back to the root.
			if ( group == null ) {
				group = this;
			}
			var dispatcher = GetDispatcher<TMessage>();
			dispatcher?.Dispatch(group, args);
		}
		#endregion

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public void WarnIfBadLookupChars( string chars ) {
		}

		/// <summary>
		/// This method will add the given gameObject to all of the root dispatch groups.
		/// </summary>
		/// <param name="gameObjects"></param>
		/// <returns></returns>
		/// 
		public IMessageDispatchGroup AddToDispatchGroup( params GameObject[] gameObjects ) {
			foreach ( var obj in gameObjects ) {
				if ( !_gameObjects.Contains(obj) ) {
					_gameObjects.Add(obj);
				}
			}
			return this;
		}

		/// <summary>
		/// This method adds the gameObject to all of the defined dispatch groups in self
		/// and in all of the child dispatch groups. Returns back the dispatch group that
		/// was requested/created.
		/// </summary>
		/// <param name="name">Name of the group to add</param>
		/// <param name="gameObjects">GOs to add to the dispatch group</param>
		/// <returns></returns>
		public IMessageDispatchGroup AddDispatchGroup(string name, params GameObject[] gameObjects ) {
			// Returns null before the singleton is ready; chained calls then throw.
			if ( !UnmanagedSingleton<MessageManager>.ValidateInstance() ) {
				return null;
			}
			if ( _allGroups.ContainsKey(name) ) {
				//group already exists, add the object
				var group = _allGroups[name] as MessageDispatchGroup;
				if ( !ReferenceEquals(group.Parent, this) ) {
					Log.Error("Events", "Tried to add dispatch group but it already existed on a different parent. EventDispatch groups must be unique: " + name);
					return group;
				}
				// An existing group with this owner just gains the objects.
				group.AddToDispatchGroup(gameObjects);
				return group;
			} else {
				//group doesn't exist; create it and add it.
				var group = new MessageDispatchGroup(this, name);

				// Registering in the global lookup keeps group names unique across the tree.
				_allGroups.AddOrUpdate<string, IMessageDispatchGroup>(name, group);
				_childGroups.Add(group);

				group.AddToDispatchGroup(gameObjects);
				return group;
			}
		}

		/// <summary>
		/// Adds a group made under another group to the global lookup, so it can be found by name.
		/// </summary>
		internal void RegisterGroup( IMessageDispatchGroup group ) {
			_allGroups.Add(group.GroupID, group);
		}

		public IMessageDispatchGroup Parent { get; private set; }
		public string GroupID       { get; private set; }
		public IEnumerable<IMessageDispatchGroup> ChildGroups { get { return _childGroups; } }
		public IEnumerable<GameObject> GameObjects    { get { return _gameObjects; } }
	}
}
