using System.Collections.Generic;
using UnityEngine;
using PRIBEVAN;
using PRIBEVAN.Events;

public static class MessengerExtensions
{

	#region GameObject Messages

	/// <summary>
	/// The sender is ignored; every broadcast goes to the root group.
	/// </summary>
	public static void Broadcast<TMessage>(this GameObject gameObject, params object[] args) where TMessage : class, IMessageDispatcher, new() {
		MessageManager.BroadcastStatic<TMessage>(args);
	}

	public static void Dispatch<TMessage>(this GameObject gameObject, DispatchMode mode, params object[] args) where TMessage : class, IMessageDispatcher, new() {
		switch ( mode ) {
			case DispatchMode.Broadcast:
				Broadcast<TMessage>(gameObject, args);
				break;
			case DispatchMode.Self:
				Dispatch<TMessage>(gameObject, args);
				break;
			case DispatchMode.Root:
				// Searches up from this object, including the object itself, for a scene root.
				var root = gameObject.GetComponentInParent(typeof(PRIBEVAN.Scenes.AbstractSceneRoot));
				if ( root != null ) {
					Dispatch<TMessage>(root.gameObject, args);
				} else {
					Log.Error("ManagedBehaviour", "GameObject '" + gameObject.name + "' does not have a 'SceneRoot' parent! This is important for scene management.", gameObject);
				}
				break;
			default:
				List<GameObject> gameObjects = null;

				switch ( mode ) {
					case DispatchMode.SelfAndChildren:
						gameObjects = gameObject.GetSelfAndChildren();
						break;
					case DispatchMode.ParentAndChildren:
						// A top-level object has no parent, so the dispatch is logged and dropped.
						if ( gameObject.transform.parent == null ) {
							Log.Error("Message", "Cannot dispatch message to parent, parent was null on gameobject '" + gameObject.name + "'", gameObject);
							return;
						}
						gameObjects = gameObject.transform.parent.gameObject.GetSelfAndChildren();
						break;
					case DispatchMode.Parent:
						if ( gameObject.transform.parent == null ) {
							Log.Error("Message", "Cannot dispatch message to parent, parent was null on gameobject '" + gameObject.name + "'", gameObject);
							return;
						}
						gameObjects = new List<GameObject>();
						gameObjects.Add(gameObject.transform.parent.gameObject);
						break;
				}

				// Modes that set no target list fall through and send nothing.
				if ( gameObjects != null ) {
					MessageManager.GetDispatcherStatic<TMessage>()
						.Dispatch(gameObjects, args);
				}
				break;
		}
	}

	/// <summary>
	/// Broadcasts the message to only gameObjects that belong to the specified dispatch group. Will not invoke sender gameObject.
	/// unless groupID is the current name.
	/// </summary>
	/// <typeparam name="TMessage"></typeparam>
	/// <param name="gameObject">The Unity-based GameObject extension</param>
	/// <param name="groupName"></param>
	/// <param name="args"></param>
	public static void DispatchToGroup<TMessage>(this GameObject gameObject, string groupName, params object[] args) where TMessage : class, IMessageDispatcher, new() {
		// The sender is ignored; only the group's registered objects are targeted.
		MessageManager.DispatchStatic<TMessage>(groupName, args);
	}

	/// <summary>
	/// Invokes the message on the self components listening.
	/// </summary>
	/// <typeparam name="TMessage"></typeparam>
	/// <param name="gameObject"></param>
	/// <param name="args"></param>
	/// <returns></returns>
	public static void DispatchToSelf<TMessage>(this GameObject gameObject, params object[] args) where TMessage : class, IMessageDispatcher, new() {
		// The second argument is the same object, so only the sender itself is targeted.
		gameObject.Dispatch<TMessage>(gameObject, args);
	}

	/// <summary>
	/// Invokes the message on one other gameObject if any component was registered as listening to that message for that gameObject.
	/// </summary>
	/// <typeparam name="TMessage"></typeparam>
	/// <param name="gameObject"></param>
	/// <param name="otherGameObject"></param>
	/// <param name="args"></param>
	public static void DispatchTo<TMessage>(this GameObject gameObject, GameObject otherGameObject, params object[] args) where TMessage : class, IMessageDispatcher, new() {
		// Only otherGameObject receives the message; the sender plays no part.
		otherGameObject.Dispatch<TMessage>(otherGameObject, args);
	}

	/// <summary>
	/// Creates a new dispatch group with the given name and gameObjects, and associated it with this group
	/// as the new dispatches direct owner. Returns the existing MessageDispatchGroup if one is found to be existing.
	/// </summary>
	/// <param name="gameObject">The gameObject</param>
	/// <param name="groupName">The name of the group to create</param>
	public static void AddToDispatchGroup(this GameObject gameObject, string groupName) {
		// Creates the group under the root if it does not exist yet, then adds the object.
		MessageManager.Instance.AddDispatchGroup(groupName, gameObject);
	}
	/// <summary>
	/// Will add the given game object to the given dispatch group
	/// </summary>
	/// <param name="gameObject"></param>
	/// <param name="parentGroupName"></param>
	/// <param name="groupName"></param>
	public static void AddToDispatchGroup(this GameObject gameObject, string parentGroupName, string groupName) {
		// Throws a NullReferenceException if the parent group name is unknown, because the indexer
		// returns null.
		MessageManager.Instance[parentGroupName].AddDispatchGroup(groupName, gameObject);
	}

    #endregion

    #region Component Messages

    /// <summary>
    /// Broadcasts the message to absolutely everyone in existence. All gameObjects get this message, everything probably receives this message then, whether the object wants it or not.
    /// </summary>
    /// <typeparam name="TMessage">The message type to broadcast.</typeparam>
    /// <param name="component">The component doing the sending.</param>
    /// <param name="args">Additional data to pass along, object order and type count is defined by the method being invoked.</param>
    public static void Broadcast<TMessage>(this Component component, params object[] args) where TMessage : class, IMessageDispatcher, new() {
		Broadcast<TMessage>(component.gameObject, args);
	}

    /// <summary>
    /// Dispatches the given message to one of multiple of potential target groups.
    /// </summary>
    /// <typeparam name="TMessage">The type of message to be dispatching.</typeparam>
    /// <param name="component">The component doing the sending.</param>
    /// <param name="mode">The options to which game objects receive the given message.</param>
    /// <param name="args">Any additional data the message handlers need to do their thing; dependent on the method signature.</param>
	private static void Dispatch<TMessage>(this Component component, DispatchMode mode, params object[] args) where TMessage : class, IMessageDispatcher, new() {
		// Private, so outside callers with a component must use the GameObject overload.
		component.gameObject.Dispatch<TMessage>(mode, args);
    }

	/// <summary>
	/// Broadcasts the message to only gameObjects that belong to the specified dispatch group. Will not invoke sender gameObject.
	/// unless groupID is the current name.
	/// </summary>
	/// <typeparam name="TMessage"></typeparam>
	/// <param name="component">The Unity-based component extension</param>
	/// <param name="groupName"></param>
	/// <param name="args"></param>
	public static void DispatchToGroup<TMessage>(this Component component, string groupName, params object[] args) where TMessage : class, IMessageDispatcher, new() {
		component.gameObject.DispatchToGroup<TMessage>(groupName, args);
	}

	/// <summary>
	/// Invokes the message on the self components listening.
	/// </summary>
	/// <typeparam name="TMessage"></typeparam>
	/// <param name="gameObject"></param>
	/// <param name="args"></param>
	/// <returns></returns>
	public static void DispatchToSelf<TMessage>(this Component component, params object[] args) where TMessage : class, IMessageDispatcher, new() {
		component.gameObject.DispatchToSelf<TMessage>(args);
	}

	/// <summary>
	/// Invokes the message on one other gameObject if any component was registered as listening to that message for that gameObject.
	/// </summary>
	/// <typeparam name="TMessage"></typeparam>
	/// <param name="gameObject"></param>
	/// <param name="otherGameObject"></param>
	/// <param name="args"></param>
	public static void DispatchTo<TMessage>(this Component component, Component otherComponent, params object[] args) where TMessage : class, IMessageDispatcher, new() {
		component.gameObject.DispatchTo<TMessage>(otherComponent.gameObject, args);
	}

	/// <summary>
	/// Will add a given game component's gameObject to the given dispatch group.
	/// </summary>
	/// <param name="component"></param>
	/// <param name="parentGroupName"></param>
	/// <param name="groupName"></param>
    public static void AddToDispatchGroup(this Component component, string groupName) {
		AddToDispatchGroup(component.gameObject, groupName);
	}
	public static void AddToDispatchGroup(this Component component, string parentGroupName, string groupName) {
		AddToDispatchGroup(component.gameObject, parentGroupName, groupName);
	}

	/// <summary>
	/// Targeting message that targets the particular target on any arbitrary config based on the mode.
	/// </summary>
	/// <typeparam name="TMessage"></typeparam>
	/// <param name="component"></param>
	/// <param name="target"></param>
	/// <param name="mode"></param>
	/// <param name="args"></param>
	public static void DispatchTargetted<TMessage>( this Component component, DispatchMode mode, DispatchTargetting target, params object[] args ) where TMessage : class, IMessageDispatcher, new() {
		GameObject obj = component.gameObject;
		switch ( target ) {
			case DispatchTargetting.This:
				obj.Dispatch<TMessage>(mode, args);
			break;
			case DispatchTargetting.SpecificGameObject:
				if ( component as IDispatchTarget == null ) {
					Log.Error("Message", "Component '" + component.name + "' did not implement the interface IDispatchTarget. No way to resolve what the dispatch target is?");
				} else {
					(component as IDispatchTarget).GetDispatchTarget().Dispatch<TMessage>(mode, args);
				}
			break;
			case DispatchTargetting.Player:
				// These targets use Game's shared objects and ignore the sending component.
				Game.PlayerObject.Dispatch<TMessage>(mode, args);
			break;
			case DispatchTargetting.WorldCamera:
				Game.WorldCameraObject.Dispatch<TMessage>(mode, args);
			break;
			case DispatchTargetting.UICamera:
				Game.UICameraObject.Dispatch<TMessage>(mode, args);
			break;
		}
	}

	/// <summary>
	/// Registers the group and gameobjects as a child dispatch group to the dispatch group object. Doing this will cause the parent dispatch group to include all of the child gameObjects inside of the group.
	/// </summary>
	/// <param name="behaviour"></param>
	/// <param name="parentGroupName"></param>
	/// <param name="groupName"></param>
	/// <param name="gameObject"></param>
	/// <returns></returns>
	public static void AddDispatchGroup(this GameObject gameObject, string parentGroupName, string groupName, params GameObject[] gameObjects) {
		// Throws a NullReferenceException when the parent group name is unknown.
		MessageManager.Instance[parentGroupName].AddDispatchGroup(groupName, gameObjects);
	}

	/// <summary>
	/// Will add the given game object to the dispatch group containing the root objects in the game.
	/// </summary>
	/// <param name="behaviour"></param>
	/// <param name="groupName"></param>
	/// <param name="gameObject"></param>
	/// <returns></returns>
	public static void AddGlobalDispatchGroup( this GameObject behaviour, string groupName, params GameObject[] gameObjects ) {
		MessageManager.Instance.AddDispatchGroup(groupName, gameObjects);
	}

	public static void AddToAllDispatchGroups(this GameObject gameObject, params GameObject[] gameObjects) {
		// Adds the listed objects, not the extended object, to the root group.
		MessageManager.Instance.AddToDispatchGroup(gameObjects);
	}

	/// <summary>
	/// Will register the given GameObject as a listening object with the given dispatch group. All other gameobjects in the dispatch group will receive the message that the dispatch group is listening to.
	/// </summary>
	/// <param name="gameObject">The GameObject to register to the dispatch group.</param>
	/// <param name="parentGroupName">The parent name of the dispatch group.</param>
	/// <param name="groupName">The name of the target dispatch group.</param>
	public static void AddSelfToDispatchGroup( this GameObject gameObject, string parentGroupName, string groupName ) {
		MessageManager.Instance[parentGroupName].AddDispatchGroup(groupName, gameObject);
	}

	/// <summary>
	/// Adds the GameObject to the given global dispatch group
	/// </summary>
	/// <param name="gameObject"></param>
	/// <param name="groupName"></param>
	public static void AddSelfToGlobalDispatchGroup( this GameObject gameObject, string groupName ) {
		MessageManager.Instance.AddDispatchGroup(groupName, gameObject);
	}

	/// <summary>
	/// Will make sure this gameObject receives every message broadcasted by the game.
	/// </summary>
	/// <param name="gameObject"></param>
	public static void AddSelfToAllDispatchGroups(this GameObject gameObject ) {
		// Only the root group's list gains the object; existing child groups do not.
		MessageManager.Instance.AddToDispatchGroup(gameObject);
	}
	#endregion

	#region Internal Dispatch Methods for Directly Sending Messages

	internal static void Dispatch<TMessage>( this GameObject self, string groupName, params object[] args ) where TMessage : class, IMessageDispatcher, new()
	{
		// The sender is ignored; the named group is resolved globally.
		MessageManager.DispatchStatic<TMessage>(groupName, args);
	}

	internal static void Dispatch<TMessage>( this GameObject self, GameObject gameObject, params object[] args ) where TMessage : class, IMessageDispatcher, new() {
		var instance = MessageManager.GetDispatcherStatic<TMessage>();
		// The gameObject argument is ignored and self is always the target.
		var gameObjects = new[] {self};
		if ( instance != null ) {
            instance.Dispatch(gameObjects, args);
        }
    }

    internal static void Dispatch<TMessage>(this GameObject self, params object[] args) where TMessage : class, IMessageDispatcher, new() {
        self.Dispatch<TMessage>(self, args);
    }

    /// <summary>
    /// Dispatches the given message to one of multiple of potential target groups.
    /// </summary>
    /// <typeparam name="TMessage">The type of message to be dispatching.</typeparam>
    /// <param name="component">The component doing the sending.</param>
    /// <param name="mode">The options to which game objects receive the given message.</param>
    /// <param name="args">Any additional data the message handlers need to do their thing; dependent on the method signature.</param>
    internal static void Dispatch<TMessage>(this GameObject self, IEnumerable<GameObject> gameObjects, params object[] args) where TMessage : class, IMessageDispatcher, new() {
        var instance = MessageManager.GetDispatcherStatic<TMessage>();
        if (instance != null) {
            instance.Dispatch(gameObjects, args);
        }
    }
    #endregion
}
