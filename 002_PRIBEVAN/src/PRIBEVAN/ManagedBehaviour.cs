using UnityEngine;
using System;
using System.Text;
using PRIBEVAN.Events;
using PRIBEVAN.Storage;
using PRIBEVAN.Scenes;
using System.Linq;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;

using Debug = UnityEngine.Debug;
using Conditional = System.Diagnostics.ConditionalAttribute;

namespace PRIBEVAN
{
	/// <summary>
	/// Internal managed behaviour.
	/// </summary>
	public class ManagedBehaviour : AbstractBehaviour, IManagedBehaviour, IManagedCoroutine, IGameReset, IUnique
	{
		private GameObject _sceneRoot;
		public GameObject SceneRoot
		{
			get
			{
				// Resolved lazily on first access and then cached. If no AbstractSceneRoot is
				// found, each access searches again and logs the warning again.
				if(_sceneRoot == null)
				{
					if(gameObject == null)
					{
						return null;
					}

					// GetComponentInParent also checks this GameObject itself, so a root component
					// on the same object counts as the scene root.
					Component cmp = gameObject.GetComponentInParent(typeof(AbstractSceneRoot));

					if(cmp != null)
					{
						_sceneRoot = cmp.gameObject;
					}
					else
					{
						Log.Warn("ManagedBehaviour", "GameObject '" + gameObject.name + "' does not have a " +
						"'SceneRoot' parent! This is important for scene management.", gameObject);
					}
				}
				return _sceneRoot;
			}
		}

		//NOTE: Set `_isComparable` and `_isNamed` in 'OnStart' before the custom 'OnStart' methods are called!
		private bool _isComparable;
		private bool _isNamed;

		#region Start

		/// <summary>
		/// Sealed so that subclasses use OnAwake, which keeps the base ordering in place.
		/// </summary>
		protected sealed override void Awake()
		{
			OnAwake();
		}

		/// <summary>
		/// Called at the beginning of the Unity Awake event.
		/// </summary>
		protected virtual void OnAwake()
		{
			//Override
		}

		/// <summary>
		/// Sealed. The order is cache, register, internal start hook, OnStart, then an optional
		/// immediate GameLoaded.
		/// </summary>
		protected sealed override void Start()
		{
			// Caching must come first, because Register reads Tag and OnStart overrides may read
			// the cached type flags.
			CacheVariablesOnStart();

			Register();

			OnStartInternal();

			OnStart();

			// Covers components that start after the game has already finished loading. Without
			// it, they would never receive GameLoaded.
			if(IsGameLoaded || Singleton<ServiceManager>.Instance.FinishedPulse)
			{
				GameLoaded();
			}
		}

		protected override void OnStartInternal()
		{
			//Override
		}

		protected virtual void OnStart()
		{
			//Override
		}

		#endregion

		#region Register

		protected void Register()
		{
			Game.Register(this);

			UnmanagedSingleton<MessageManager>.Instance.AddToDispatchGroup(gameObject);

			// "Untagged" is Unity's default tag, and it is not used as a group key. Only objects
			// with a real tag join a tag-named group.
			if(!string.IsNullOrEmpty(Tag) && Tag != "Untagged")
			{
				UnmanagedSingleton<MessageManager>.Instance.AddDispatchGroup(Tag, gameObject);
			}

			OnRegister();
		}

		protected virtual void OnRegister()
		{
			// Base Register has already called Game.Register(this), so the default override
			// registers this component a second time.
			Game.Register(this);
		}

		#endregion

		#region Unity events (proxied)

		public sealed override void Copied()
		{
			//Update copied item's GUID
			if(this is Partner.ISerialisable)
			{
				var serialisable = this as Partner.ISerialisable;
				serialisable.PersistantInstanceID = Partner.Serialisable.NewGUID(serialisable, this);
			}

			OnCopied();
		}

		protected virtual void OnCopied()
		{

		}

		public sealed override void Selected()
		{
			//If an item is selected and was duplicated (copied) then it will require a new GUID
			if(this is Partner.ISerialisable)
			{
				var serialisable = this as Partner.ISerialisable;

				//If copied then the GUID will be 00000000-0000-0000-0000-000000000000...
				if(!Partner.Serialisable.IsGUID(serialisable.PersistantInstanceID))
				{
					serialisable.PersistantInstanceID = Partner.Serialisable.NewGUID(serialisable, this);
				}
			}

			OnSelected();
		}

		protected virtual void OnSelected()
		{

		}

		#endregion Unity events (proxied)


		#region Game lifetime methods

		protected virtual bool IsGameLoaded
		{
			get
			{
				return Singleton<Game>.HasInstance(false) && Singleton<Game>.Instance.IsLoaded;
			}
		}

		public virtual bool IsLoaded { get; private set; }	//Alternative way to check if game itself objects have loaded (Note: ideally, use GameLoaded event to cache references)

		public sealed override void GameLoaded()
		{
			// Guards against a second call, since both Start and the game may call this.
			// PostGameReset clears the flag so that the next load runs OnGameLoaded again.
			if(IsLoaded)
			{
				return;
			}

			OnGameLoaded();
			// Set after OnGameLoaded, so IsLoaded is still false inside the override.
			IsLoaded = true;
		}

		protected virtual void OnGameLoaded()
		{

		}

		#endregion Game lifetime methods


		#region Pause/Resume/Reset/Refresh

		#region Reset

		[@Conditional("UNITY_EDITOR")]
		private void Reset()
		{
		}

		[@Conditional("UNITY_EDITOR")]
		protected virtual void Refresh()
		{
		}

		[@Conditional("UNITY_EDITOR")]
		protected virtual void OnReset()
		{
			//Override...
		}

		#endregion Reset

		#region String IDs operations
		[ContextMenu("Get Name")]
		internal void GetName()
		{
			// Copies the INamed name when _isNamed is set, and otherwise copies the Unity object
			// name.
			GUIUtility.systemCopyBuffer = _isNamed ? ((INamed) this).Name : name;
		}

		[ContextMenu("Get Instance ID")]
		internal void GetID()
		{
			GUIUtility.systemCopyBuffer = GetInstanceID().ToString();
		}

		[ContextMenu("Get Persistant ID")]
		internal void GetGUID()
		{
			// Does nothing for components without IPersistant, so the clipboard keeps its old
			// contents.
			var serialisable = this as IPersistant;
			if(serialisable == null)
			{
				return;
			}
			GUIUtility.systemCopyBuffer = serialisable.PersistantInstanceID.ToString();
		}
		#endregion String IDs operations

		#endregion Pause/Resume/Reset/Refresh


		#region IManagedBehaviour implementation

		//Some simple caching...

		protected void CacheVariablesOnStart()
		{
			//Cache:		-> On init
			GameObject = gameObject;
			Transform = transform;

			System.Type myType = GetType();

			_typeName = myType.ToString();

			// These test this instance, so the result depends on the interfaces this class
			// implements.
			_isComparable = this is IComparer;
			_isNamed = this is INamed;
		}

		#region IComponent

		[NonSerialized]
		private GameObject _gameObject;
		public GameObject GameObject
		{
			get
			{
				// Reading this before Start caches the value lazily. CacheVariablesOnStart then
				// sets it explicitly.
				if(_gameObject == null)
				{
					_gameObject = gameObject;
				}
				return _gameObject;
			}
			private set
			{
				_gameObject = value;
			}
		}

		[NonSerialized]
		private Transform _transform;
		public Transform Transform
		{
			get
			{
				if(_transform == null)
				{
					_transform = transform;
				}
				return _transform;
			}
			private set
			{
				_transform = value;
			}
		}

		[NonSerialized]
		private RectTransform _rectTransform;

		/// <summary>
		/// Returns this component's UI <see cref="RectTransform"/>; if this is <em>not</em> a valid UI element, returns <c>null</c>.
		/// </summary>
		public RectTransform RectTransform
		{
			get
			{
				if(_rectTransform == null)
				{
					// The "as" cast gives null for a plain Transform. The null result is not
					// cached, so the cast is tried again on every read.
					_rectTransform = transform as RectTransform;
				}
				return _rectTransform;
			}
			private set
			{
				_rectTransform = value;
			}
		}

		#endregion

		[NonSerialized]
		private string _gameObjectName;
		public virtual string GameObjectName
		{
			get
			{
				// The setter renames the GameObject as well. Setting it to null or an empty string
				// makes the next read fall back to the current Unity name.
				if(string.IsNullOrEmpty(_gameObjectName))
				{
					_gameObjectName = name;
				}
				return _gameObjectName;
			}
			set
			{
				_gameObjectName = value;
				name = value;
			}
		}

		private string _componentPath;
		public string ComponentPath
		{
			get
			{
				if(!string.IsNullOrEmpty(_componentPath))
				{
					return _componentPath;
				}

				var child = gameObject.transform;
				// Builds "/Parent/.../Name/TypeName" by prepending each ancestor. For example,
				// Root > Child with type Foo gives "/Root/Child/Foo".
				var builder = new StringBuilder(TypeName);
				builder.Insert(0, '/');
				builder.Insert(0, child.name);
				builder.Insert(0, '/');

				while(child.parent != null)
				{
	                child = child.parent;
					builder.Insert(0, child.name);
	                builder.Insert(0, '/');
	            }

				// Cached once and never cleared, so a later rename or reparent is not reflected.
				_componentPath = builder.ToString();
				return _componentPath;
			}
		}

		private string _path;
		public string Path
		{
			get
			{
				if(!string.IsNullOrEmpty(_path))
				{
					return _path;
				}

				var child = gameObject.transform;
				var builder = new StringBuilder(child.name);
				builder.Insert(0, '/');

				while(child.parent != null)
				{
	                child = child.parent;
					builder.Insert(0, child.name);
	                builder.Insert(0, '/');
	            }

				// Cached for good on first read. For example, Root > Child gives "/Root/Child".
				_path = builder.ToString();
				return _path;
			}
		}

		#region ITaggable

		[NonSerialized]
		private string _tag;
		public string Tag
		{
			get
			{
				// An empty cached tag reads Unity's tag again. The setter writes through to the
				// GameObject, and Unity throws an exception for tags that are not defined.
				if(string.IsNullOrEmpty(_tag))
				{
					_tag = tag;
				}
				return _tag;
			}
			set
			{
				_tag = value;
				tag = value;
			}
		}

		#endregion ITaggable

		[NonSerialized]
		private string _typeName;
		/// <summary>
		/// Returns the intialised "String Representation" of this class.
		/// This value is always the same as `GetType().ToString()` and will cost performance if used in a loop...
		/// The use of `GetType()` should be restricted to serialise/deserialise cases only.
		/// </summary>
		public string TypeName
		{
			get
			{
				if(!string.IsNullOrEmpty(_typeName))
				{
					return _typeName;
				}

				_typeName = GetType().ToString();
				return _typeName;
			}
		}

		#region IUnique

		int IUnique.GetInstanceID()
		{
			return base.GetInstanceID();
		}

		#endregion IUnique

		/// <summary>
		/// Enumerated Startup, completes when callback method returns.
		/// </summary>
		public bool IsCoroutineActive { get; protected set; }

		/// <summary>
		/// Routine paused state.
		/// </summary>
		public bool IsCoroutinePaused { get; protected set; }

		/// <summary>
		/// Routine aborted, coroutine exits or unwaited.
		/// </summary>
		public bool IsCoroutineStopped { get; protected set; }

		/// <summary>
		/// Returns zero if paused, otherwise it returns the scaled <see cref="Time.deltaTime"/> value.
		/// </summary>
		protected float PausedDeltaTime
		{
			get
			{
				// Returns 0 when paused. Otherwise deltaTime is multiplied by the local and global
				// scales, with negative products clamped to 0 so that waits never run backwards.
				return IsCoroutinePaused ? 0f : Time.deltaTime * Mathf.Max(0f, _timeScale * GlobalTimeScale);
			}
		}

		/// <summary>
		/// A local time scale that can be used to slow down or speed up this component over/under the global rate.
		/// </summary>
		private float _timeScale = 1f;	//internal

		/// <summary>
		/// A global time scale that can be used to slow down or speed up all components that utilise <see cref="PausedDeltaTime"/>.
		/// </summary>
		public const float GlobalTimeScale = 1f;	//internal

		/// <summary>
		/// Returns whether this component might have been paused (used when resuming a component from a paused state).
		/// </summary>
		private bool _wasCoroutinePaused;

		/// <summary>
		/// Returns whether this component can be sorted (if it implements <see cref="IComparer"/>).
		/// </summary>
		public bool IsComparable { get { return _isComparable; } }

		/// <summary>
		/// Returns whether this component is named (if it implements <see cref="INamed"/>).
		/// </summary>
		public bool IsNamed { get { return _isNamed; } }

		public sealed override void Paused()
		{
			PauseCoroutine();

			OnPaused();
		}

		public sealed override void Resumed()
		{
			ResumeCoroutine();

			OnResumed();
		}

		protected virtual void OnPaused()
		{
			//
		}

		protected virtual void OnResumed()
		{
			//
		}

		/// <inheritdoc cref="IGameReset"/>
		public virtual void PreGameReset()
		{
			//
		}

		/// <inheritdoc cref="IGameReset"/>
		public virtual void PostGameReset()
		{
			IsLoaded = false;
		}

		public virtual void PauseCoroutine()
		{
			// Saves the prior state so that ResumeCoroutine restores it rather than always
			// clearing it. A second PauseCoroutine keeps the saved value from the first call.
			if(!IsCoroutinePaused)
			{
				_wasCoroutinePaused = IsCoroutinePaused;
				IsCoroutinePaused = true;
			}
		}

		public virtual void ResumeCoroutine()
		{
			if(IsCoroutinePaused)
			{
				// Goes back to the state saved by the last PauseCoroutine call, which is not
				// always false.
				IsCoroutinePaused = _wasCoroutinePaused;
			}
		}

		/// <summary>
		/// Wraps a custom <see cref="IEnumerator"/> in a pausable wrapper.
		/// </summary>
		/// <remarks>
		/// If <see cref="ManagedBehaviour.PauseCoroutine"/> is called, the coroutine will pause (moment its' <see cref="IEnumerator.MoveNext"/> method is invoked).
		/// If <see cref="ManagedBehaviour.ResumeCoroutine"/> is called, the coroutine carry on <em>after</em> it's next <see cref="IEnumerator.MoveNext"/> invocation.
		/// However, note that the original <see cref="IEnumerator"/> will not have been processed.
		/// </remarks>
		/// <param name="coroutine">An <see cref="IEnumerator"/> to pause.</param>
		/// <returns></returns>
		public Coroutine StartPausableCoroutine(IEnumerator coroutine)
		{
			return StartCoroutine(PausableCoroutine(coroutine));
		}

		/// <summary>
		/// Wait until a specified number of "paused time" (<see cref="ManagedBehaviour.PausedDeltaTime"/>) has passed.
		/// </summary>
		/// <param name="seconds">The number of unscaled seconds to wait.</param>
		/// <returns>An <see cref="IEnumerator"/>.</returns>
		public Coroutine PauseForSeconds(float seconds)
		{
			return StartPausableCoroutine(DoWaitForSeconds(seconds));
		}

		/// <summary>
		/// Wait for a specified number of seconds before executing an action.
		/// </summary>
		/// <param name="seconds">The <c>float</c> number of seconds to wait before executing an action.</param>
		/// <returns></returns>
		public Coroutine WaitForSeconds(float seconds, Func<bool> breakOut = null)
		{
			return StartCoroutine(DoWaitForSecondsInternal(seconds, breakOut));
		}

		/// <summary>
		/// Waits a specified number of seconds, then executes a callback.
		/// </summary>
		/// <param name="seconds">The <c>float</c> number of seconds to wait before executing an action.</param>
		/// <param name="callback">A <see cref="System.Action"/>.</param>
		/// <returns></returns>
		public Coroutine AfterSeconds(float seconds, Action callback, Func<bool> breakOut = null)
		{
			return StartCoroutine(DoWaitForSecondsInternal(seconds, breakOut, callback));
		}


		#region Coroutine implementations
		//Wait the seconds...
		private IEnumerator DoWaitForSeconds(float seconds)
		{
			// Counts down by PausedDeltaTime, so time spent paused does not count and the local
			// and global scales stretch the wait. For example, 2 seconds at a combined scale of
			// 0.5 takes about 4 real seconds.
			while(seconds > 0f)
			{
				seconds -= PausedDeltaTime;
				yield return null;
			}
		}

		/// <summary>
		/// Unlike DoWaitForSeconds, this counts down by raw Time.deltaTime, so pausing this
		/// component does not delay it. A non-positive seconds value skips the loop and runs the
		/// callback at once.
		/// </summary>
		private static IEnumerator DoWaitForSecondsInternal(float seconds, Func<bool> breakOut, Action callback = null)
		{
			while(seconds > 0f)
			{
				seconds -= Time.deltaTime;

				// The check runs after the decrement and before the yield. A true result leaves
				// the loop early, but the callback below still runs.
				if(breakOut != null && breakOut())
				{
					break;
				}

				yield return null;
			}

			if(callback != null)
			{
				callback();
			}
		}

		private IEnumerator PausableCoroutine(IEnumerator coroutine)
		{
			while(true)
			{
				// While paused, the wrapped enumerator is never advanced. Only IsCoroutineStopped
				// can end the wait, and only while paused.
				while(IsCoroutinePaused)
				{
					if(IsCoroutineStopped)
					{
						yield break;
					}
					yield return null;
				}

				if(coroutine.MoveNext())
				{
					// Yields the inner Current as is, so Unity still honours nested yield
					// instructions such as WaitForSeconds or another Coroutine.
					yield return coroutine.Current;
				}
				else
				{
					yield break;
				}
			}
		}

		#endregion

		#endregion IManagedBehaviour implementation


		#region IReporter and IBuilder

		[@Conditional("DEBUG")]
		public void Info(string category, string message) {
		}

		[@Conditional("DEBUG")]
		public void Warn(string category, string message) {
			Log.Warn(category, message);
		}

		[@Conditional("DEBUG")]
		public void Error(string category, string message) {
			Log.Error(category, message);
		}

		#endregion IReporter and IBuilder


		#region IScenes

		/// <summary>
		/// This behaves the same as GetComponentsInScene. Both throw if there is no scene root,
		/// because SceneRoot is null then.
		/// </summary>
		public T[] GetComponentInScene<T>(bool includeDisabled = false) where T : Component
		{
			return SceneRoot.GetComponentsInChildren<T>(includeDisabled);
		}

		public T[] GetComponentsInScene<T>(bool includeDisabled = false) where T : Component
		{
			return SceneRoot.GetComponentsInChildren<T>(includeDisabled);
		}

		#endregion IScenes


		#region IModel

		public virtual T FindObject<T>() where T : class
		{
			// Returns null when no Game instance exists, so callers must handle a null result
			// instead of getting an exception.
			if(!Singleton<Game>.HasInstance(true))
			{
				return null;
			}
			return Singleton<Game>.Instance.FindObject<T>();
		}

		public virtual T FindObjectMatch<T>(Predicate<T> predicate) where T : class
		{
			if(!Singleton<Game>.HasInstance(true))
			{
				return null;
			}
			return Singleton<Game>.Instance.FindObjectMatch<T>(predicate);
		}

		public virtual T[] FindObjects<T>() where T : class
		{
			if(!Singleton<Game>.HasInstance(true))
			{
				return null;
			}
			// ToArray copies the result, so callers can change the array without touching the
			// game's own collection.
			return Singleton<Game>.Instance.FindObjects<T>().ToArray();
		}

		public virtual T FindByName<T>(string name) where T : class, INamed
		{
            if(!Singleton<Game>.HasInstance(true))
            {
                return null;
            }
            return Singleton<Game>.Instance.FindByName<T>(name);
		}

		public virtual T FindByCategory<T>(string category) where T : class, ICategory
		{
			if(!Singleton<Game>.HasInstance(true))
            {
                return null;
            }
            return Singleton<Game>.Instance.FindByCategory<T>(category);
		}

		public virtual T FindByInstanceID<T>(IUnique uid) where T : class, IUnique
		{
			if(!Singleton<Game>.HasInstance(true))
			{
				return null;
			}
			return Singleton<Game>.Instance.FindByInstanceID<T>(uid);
		}

		public virtual T FindByInstanceID<T>(int instanceID) where T : UnityEngine.Object
		{
			if(!Singleton<Game>.HasInstance(true))
			{
				return null;
			}
			return Singleton<Game>.Instance.FindByInstanceID<T>(instanceID);
		}

		#endregion IModel


		#region IMessageDispatcher

		/// <summary>
		/// Enqueues a message for dispatching on the dispatch-group system.
		/// </summary>
		/// <typeparam name="TMessage">The intersection message type.</typeparam>
		/// <param name="groupName">The registration key.</param>
		/// <param name="args">Custom message arguments.</param>
		public void Dispatch<TMessage>(string groupName, params object[] args) where TMessage : class, IMessageDispatcher, new()
		{
			MessageManager.DispatchStatic<TMessage>(groupName, args);
		}

		/// <summary>
		/// Enqueues a message for dispatching on the dispatch-group system.
		/// </summary>
		/// <typeparam name="TMessage">The intersection message type.</typeparam>
		/// <param name="gameObject">Unity GameObject.</param>
		/// <param name="args">Custom message arguments.</param>
		public void Dispatch<TMessage>(GameObject gameObject, params object[] args) where TMessage : class, IMessageDispatcher, new()
		{
			// Wraps the single object and sends it to the IEnumerable overload, which dispatches
			// through the resolved dispatcher.
			Dispatch<TMessage>(new[] { gameObject }, args);
		}

		/// <summary>
		/// Enqueues a message for dispatching on the dispatch-group system.
		/// </summary>
		/// <typeparam name="TMessage">The intersection message type.</typeparam>
		/// <param name="gameObjects">Unity GameObjects.</param>
		/// <param name="args">Custom message arguments.</param>
		public void Dispatch<TMessage>(IEnumerable<GameObject> gameObjects, params object[] args) where TMessage : class, IMessageDispatcher, new()
		{
			IMessageDispatcher dispatcher = MessageManager.GetDispatcherStatic<TMessage>();

			// If no dispatcher is found for TMessage, nothing happens and no error is raised.
			if(dispatcher != null)
			{
				dispatcher.Dispatch(gameObjects, args);
			}
		}

		/// <summary>
		/// Dispatches a message immediately to all registered targets.
		/// </summary>
		/// <typeparam name="TMessage">The intersection message type.</typeparam>
		/// <param name="args">Custom message arguments.</param>
		public void Broadcast<TMessage>(params object[] args) where TMessage : class, IMessageDispatcher, new()
		{
			MessageManager.BroadcastStatic<TMessage>(args);
		}

		/// <summary>
		/// Adds the game object to a dispatch group.
		/// </summary>
		/// <param name="parentGroupName">Parent group name.</param>
		/// <param name="groupName">Group name.</param>
		protected void AddToDispatchGroup(string parentGroupName, string groupName)
		{
			// Throws if the indexer does not resolve parentGroupName. This object is added under a
			// subgroup of that parent.
			UnmanagedSingleton<MessageManager>.Instance[parentGroupName].AddDispatchGroup(groupName, gameObject);
		}

		#endregion IMessageDispatcher
	}
}
