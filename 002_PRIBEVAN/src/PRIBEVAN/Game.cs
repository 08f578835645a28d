using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Storage;
using PRIBEVAN.Utils;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

namespace PRIBEVAN
{
	/// <summary>
	/// This Service (those classes aim to provide global methods for access to some features and data, for ease of use)
	/// aim to contain global methods in the game, to find some unique objects.
	/// </summary>
	public class Game : Service<Game>
	{
		#region Game Version
		/// <summary>
		/// A value of -1 marks the version as not yet read; GetDataModelVersion is only called
		/// while the cache still holds -1.
		/// </summary>
		private static int _cachedDataModelVersion = -1;
		private static int _cachedGameVersion = -1;
		private static string _gameVersionString;

		/// <summary>
		/// The data model version comes entirely from a resource file included at the time of the build.
		/// </summary>
		public static int DataModelVersion
		{
			get
			{
				if (_cachedDataModelVersion == -1)
				{
					// GetGameInfo returns null when the GameInfo resource is missing, so reading
					// DataModelVersion from it throws before the cache is set, and the next access
					// tries again.
					_cachedDataModelVersion = GetDataModelVersion();
				}
				return _cachedDataModelVersion;
			}
		}

		/// <summary>
		/// The game version is the build version read from the GameInfo resource file.
		/// </summary>
		public static int GameVersion
		{
			get
			{
				if (_cachedGameVersion == -1)
				{
					// If the file holds a BuildVersion of -1, the cache never fills and every
					// access reloads and reparses the resource.
					_cachedGameVersion = GetGameVersion();
				}

				return _cachedGameVersion;

			}
		}

		public static string GameVersionString
		{
			get
			{
				// The string is built once from GameVersion; an empty or null cache means it has
				// not been built yet.
				if (!string.IsNullOrEmpty(_gameVersionString))
				{
					return _gameVersionString;
				}

				_gameVersionString = GameVersion.ToString();

				return _gameVersionString;
			}
		}

		/// <summary>
		/// Calls to this method are removed entirely outside the editor, so player builds never
		/// write the resource file.
		/// </summary>
		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public static void SaveDataModelVersion(int version)
		{
			// GetGameInfo returns null when the resource is missing, and the assignment below then
			// throws. The file must already exist before this can update it.
			GameInfo info = GetGameInfo();

			//Update and save
			info.DataModelVersion = version;
			string json = JsonConvert.SerializeObject(info, Formatting.Indented);
			// Writes straight into the project's Resources folder so the new value ships with the
			// next build. The Resources.Load cache in this session is not refreshed by this write.
			File.WriteAllText(Application.dataPath + "/Resources/GameInfo.json", json);
		}

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public static void SaveBuildVersion(int version)
		{
			GameInfo info = GetGameInfo();

			//Update and save
			info.BuildVersion = version;
			string json = JsonConvert.SerializeObject(info, Formatting.Indented);
			// Same file as SaveDataModelVersion; both methods rewrite the whole object, so each
			// keeps the other field as it was read.
			File.WriteAllText(Application.dataPath + "/Resources/GameInfo.json", json);
		}


		private static int GetDataModelVersion()
		{
			GameInfo info = GetGameInfo();

			return info.DataModelVersion;
		}

		private static int GetGameVersion()
		{
			GameInfo info = GetGameInfo();

			return info.BuildVersion;
		}

		private static GameInfo GetGameInfo()
		{
			// The name has no extension, as Resources.Load requires, so it finds
			// Resources/GameInfo.json.
			TextAsset resource = Resources.Load<TextAsset>("GameInfo");

			string json = string.Empty;
			if (resource == null)
			{
				Log.Error("No GameInfo", null);
				// Callers read fields from the result without a null check, so a missing file ends
				// in an exception at the caller.
				return null;
			}

			//Load the json
			json = resource.text;

			try
			{
				return JsonConvert.DeserializeObject<GameInfo>(json);
			}
			catch (System.Exception exception)
			{
				Log.Error("failed to deserialise game info: " + json + "\n" + exception.Message + "\n" + exception.StackTrace, null);

				// A parse failure returns a default GameInfo instead of null, so the versions
				// become whatever GameInfo's defaults are rather than failing.
				return new GameInfo();
			}

		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Pauses the game
		/// </summary>
		public static void Pause()
		{
			// Passing false looks up an existing instance without creating one, so Pause and
			// Resume do nothing when no Game is present.
			if (Game.HasInstance(false))
			{
				Instance.PauseGame();
			}
		}

		/// <summary>
		/// Resumes the game
		/// </summary>
		public static void Resume()
		{
			if (Game.HasInstance(false))
			{
				Instance.ResumeGame();
			}
		}

		/// <summary>
		/// Finds the first object that conforms the predicate
		/// </summary>
		/// <header>PRIBEVAN.Game.FindMatch<T>(Predicate<T>)</header>
		/// <summary>
		/// Finds the first object that conforms the predicate
		/// </summary>
		/// <param name="predicate">The condition the object should conform</param>
		/// <typeparam name="T">T is the type the behaviour we want to find</typeparam>
		/// <returns>Null if not found</returns>
		public static T FindMatch<T>(System.Predicate<T> predicate) where T : class
		{
			// Searches only registered objects of type T; objects that never called Register are
			// not seen.
			return Match.FindMatch(FindAll<T>(), predicate);
		}

		/// <summary>
		/// Finds the first registered object that conforms the predicate
		/// </summary>
		/// <param name="predicate">The condition the object should conform</param>
		/// <typeparam name="T">T is the type the behaviour we want to find</typeparam>
		/// <returns>Null if not found</returns>
		public override T FindObjectMatch<T>(System.Predicate<T> predicate)
		{
			return Match.FindMatch(Instance.FindObjects<T>(), predicate);
		}

		/// <summary>
		/// Returns true if the game is fully loaded and ready
		/// </summary>
		/// <returns>true if all the scenes are loaded, the behaviours have been Awaked and
		/// Game is Ready</returns>
		/// <header>PRIBEVAN.Game.IsReady()</header>
		/// <summary>
		/// Returns true if the game is fully loaded and ready
		/// </summary>
		/// <returns>true if all the scenes are loaded, the behaviours have been Awaked and
		/// Game is Ready</returns>
		public static bool IsReady()
		{
			// Reads through IsLoaded, which also refreshes _areScenesLoaded from the SceneService.
			return Instance.IsLoaded;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Pause the whole game, saving the current time scale to resume with
		/// </summary>
		public void PauseGame()
		{
			// The guard keeps a second pause from overwriting _lastTimeScale with 0, which would
			// leave the game frozen on resume.
			if (_isPaused) return;

			_isPaused = true;
			
			_lastTimeScale = Time.timeScale;
			Time.timeScale = 0f;
			// Mirrors Time.timeScale into a serialized field so the inspector shows the scale in
			// effect.
			_currentTimeScale = Time.timeScale;

			Audio.AudioManager audioManager = Audio.AudioManager.Instance;
			if (audioManager != null) audioManager.OnPaused();
		}
		
		/// <summary>
		/// Resume game by retrieving original time scale
		/// </summary>
		public void ResumeGame()
		{
			// Without a matching pause there is no saved scale to restore, so this returns without
			// changing anything.
			if (!_isPaused) return;

			_isPaused = false;

			// Restores whatever scale was in effect at pause time, e.g. 0.5 for slow motion, not a
			// fixed 1.
			Time.timeScale = _lastTimeScale;
			_currentTimeScale = Time.timeScale;

			Audio.AudioManager audioManager = Audio.AudioManager.Instance;
			if (audioManager != null) audioManager.OnResumed();

		}
		
		/// <summary>
		/// Returns true if the game has been paused using PauseGame()
		/// </summary>
		public bool IsGamePaused()
		{
			return _isPaused;
		}

		private void OnApplicationFocus(bool focusStatus)
		{
			// Losing focus counts as a pause, gaining focus as a resume.
			OnExternalPauseChange(!focusStatus);
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			OnExternalPauseChange(pauseStatus);
		}

		private void OnExternalPauseChange(bool pauseStatus)
		{
			if (pauseStatus)
			{
				PauseGame();
			}
			else
			{
				ResumeGame();
			}
		}

		#endregion

		#region ComponentCache

		/// <summary>
		/// Cache of component presence per instance id, created on first access
		/// </summary>
		public Dictionary<int, Dictionary<System.Type, bool>> HasComponentCache
		{
			get
			{
				if (_hasComponentCache == null)
				{
					_hasComponentCache = new Dictionary<int, Dictionary<System.Type, bool>>();
				}
				return _hasComponentCache;
			}
		}
		#endregion

		#region Variables

		/// <summary>
		/// The current time scale
		/// </summary>
		[SerializeField] private float _currentTimeScale = 1f;

		/// <summary>
		/// The last time scale before pause, used to resume the game back
		/// </summary>
		[SerializeField] private float _lastTimeScale = 1f;

		/// <summary>
		/// Cache of component presence per instance id
		/// </summary>
		private Dictionary<int, Dictionary<System.Type, bool>> _hasComponentCache;

		[SerializeField] private bool _isPaused;

		[SerializeField] private bool _areScenesLoaded;

		/// <summary>
		/// The player gameObject in the scene
		/// </summary>
		private Player _player;
		/// <summary>
		/// The ui camera that follows the player
		/// </summary>
		private GameObject _uiCameraObject;
		private GameCamera _uiCamera;
		/// <summary>
		/// The world camera that gets information from the UI Camera object
		/// </summary>
		private GameObject _worldCameraObject;
		private GameCamera _worldCamera;
		/// <summary>
		/// The world camera unity component from the object
		/// </summary>
		private Camera _camera;
		#endregion

		#region General Methods

		/// <summary>
		/// Returns true if the scenes are loaded, the behaviours have been Awaked and
		/// Game is Ready
		/// </summary>
		public override bool IsLoaded
		{
			get
			{
				// Refreshed on every read so the serialized flag shows the latest scene state in
				// the inspector.
				_areScenesLoaded = SceneService.Instance.IsLoaded;
				return _areScenesLoaded;
			}
		}

		#endregion

		#region Find ManagedBehaviour Storage
		/// <summary>
		/// This storage is informed in awake (or via Regeneration), each time a it is informed as NonActive
		/// any found value is removed. I consider this as a "success" if scripts ALWAYS override OnDisable 
		/// and use Game.InstanceUniqueID to remove itself on disable, but this is managed and normal behaviour 
		/// should be the ideal anyways.
		/// </summary>
		private static Dictionary<System.Type, WeakDictionary<int, object> > _cache;

		/// <summary>
		/// This is a cache for the Named Unique values
		/// </summary>
		private static Dictionary<System.Type, WeakDictionary<string, object> > _nameCache;
		/// <summary>
		/// This is a cache for the Named Unique values
		/// </summary>
		private static Dictionary<System.Type, WeakDictionary<string, object> > NamedCache
		{
			get
			{
				if (_nameCache == null)
				{
					_nameCache = new Dictionary<System.Type, WeakDictionary<string, object> >();
				}
				return _nameCache;
			}
		}
		
		/// <summary>
		/// This is the main non-lazy storage for the game entities ( objects by the hierarchy ) and be aware
		/// that this cache depends on a flow of control, to clean them when objects are destroyed. The main
		/// method to register a value is <see cref="Register"/>, whenever deleting a value, consider: <see cref="Destroyable"/>
		/// </summary>
		private static Dictionary<System.Type, WeakDictionary<int, object> > Cache
		{
			get
			{
				if (_cache == null)
				{
					//This relies on number of Types than number of instances
					_cache = new Dictionary<System.Type, WeakDictionary<int, object> >();
				}
				return _cache;
			}
		}
		
		/// <summary>
		/// Retrieves the first found instance in the scene that has this behaviour. You can used this method when the
		/// behaviour is not assigned via inspector.
		/// This method does not register the given behaviour, the register method handles that.
		/// </summary>
		/// <typeparam name="T">The Behaviour Type</typeparam>
		/// <returns>The <see cref="Behaviour"/> found in the scene, test with a null check</returns>
		/// <header>PRIBEVAN.Game.Find&lt;T&gt;()</header>
		/// <summary>
		/// Retrieves the first found instance in the scene that has this behaviour. You can used this method when the
		/// behaviour is not assigned via inspector.
		/// This method does not register the given behaviour, the register method handles that.
		/// </summary>
		/// <typeparam name="T">The Behaviour Type</typeparam>
		/// <returns>The <see cref="Behaviour"/> found in the scene, test with a null check</returns>
		public static T Find<T>() where T : class
		{
			return Instance.FindObject<T>();
		}

		public static T Find<T>(string name) where T : class, INamed
		{
			return Instance.FindByName<T>(name);
		}

		/// <summary>
		/// Retrieves the first found instance in the scene that has this behaviour. You can used this method when the
		/// behaviour is not assigned via inspector.
		/// This method does not register the given behaviour, the register method handles that.
		/// </summary>
		/// <typeparam name="T">The Behaviour Type</typeparam>
		/// <returns>The <see cref="Behaviour"/> found in the scene, test with a null check</returns>
		public override T FindObject<T>()
		{
			System.Type type = typeof(T);
            WeakDictionary<int, object> singles = Cache.GetOrAdd(type);
            // A type with nothing registered gets an empty entry, and First then gives null, so
            // the result is null, not an exception.
            object result = singles.First();
            return (result != null ? (T)result : null);
		}

		/// <summary>
		/// Retrieves all the behaviours in the scene of this Type T
		/// </summary>
		/// <typeparam name="T">The Behaviour Type</typeparam>
		/// <returns>The list of objects in the scene registered for the type T</returns>
		/// <header>PRIBEVAN.Game.FindAll&lt;T&gt;()</header>
		/// <summary>
		/// Retrieves all the behaviours in the scene of this Type T
		/// </summary>
		/// <typeparam name="T">The Behaviour Type</typeparam>
		/// <returns>The list of objects in the scene registered for the type T</returns>
		public static T[] FindAll<T>() where T : class
		{
			return Instance.FindObjects<T>();
		}

		/// <summary>
		/// Retrieves all the behaviours in the scene of this Type T as an array of T
		/// </summary>
		/// <typeparam name="T">The Behaviour Type</typeparam>
		/// <returns>The list of objects in the scene registered for the type T</returns>
		public override T[] FindObjects<T>()
		{
			System.Type type = typeof(T);

			WeakDictionary<int, object> singles = Cache.GetOrAdd(type);

			// GetOrAdd makes an empty entry for unknown types, so this returns an empty array
			// rather than null.
			return singles.GetValuesList<T>().ToArray();
		}

		public override T FindByName<T>(string name)
		{
			System.Type type = typeof(T);

			WeakDictionary<string, object> lookup = NamedCache.GetOrAdd(type);
			object result;
			// The true argument is passed through to WeakDictionary.TryGetValue; names are looked
			// up exactly as registered.
			if (lookup.TryGetValue(name, out result, true))
			{
				return (T)result;
			}
			return null;
		}

		
		public override T FindByCategory<T>(string category)
		{
			System.Type type = typeof(T);

			WeakDictionary<string, object> lookup = NamedCache.GetOrAdd(type);
			// Searches every named object of type T; only objects registered through
			// RegisterByName are included.
			List<T> values = lookup.GetValuesList<T>();

			return values.FindByCategory(category);
		}

		/// <summary>
		/// Utility method to see if an object is alive.
		/// </summary>
		/// <param name="instanceID">The object instance id. You can use GetInstanceID(); call of any Unity Object type.</param>
		/// <typeparam name="T">The type of the object to check.</typeparam>
		public bool IsAlive<T>(int instanceID) where T: Object
		{
			return FindByInstanceID<T>(instanceID) != null;
		}
		
		/// <summary>
		/// Utility method to see if an object is alive.
		/// </summary>
		/// <param name="uniqueID">The object IUnique implementation. You can use GetInstanceID(); call of any IUnique Unity Object type.</param>
		/// <typeparam name="T">The type of the object to check.</typeparam>
		public bool IsAlive<T>(IUnique uniqueID) where T: Object, IUnique
		{
			// Only the id from the IUnique is used, and the lookup is against T's own cache entry.
			return FindByInstanceID<T>(uniqueID.GetInstanceID()) != null;
		}

		public override T FindByInstanceID<T>(IUnique uid)
		{

			System.Type type = typeof(T);
			
			int instanceID = uid.GetInstanceID();
			WeakDictionary<int, object> lookup = Cache.GetOrAdd(type);
			object result;
			if (lookup.TryGetValue(instanceID, out result, true))
			{
				return (T)result;
			}

			return null;
		}
		/// <summary>
		/// Override methods to FindByInstanceID
		/// </summary>
		public override T FindByInstanceID<T>(int instanceID)
		{
			System.Type type = typeof(T);
			
			WeakDictionary<int, object> lookup = Cache.GetOrAdd(type);
			object result;
			if (lookup.TryGetValue(instanceID, out result, true))
			{
				return (T)result;
			}
			return null;
		}
		
		/// <summary>
		/// Find an AreaTrigger by name. This is using FindByName() to find the AreaTrigger.
		/// </summary>
		/// <param name="areaName">The scene name. If null no areas will be returned.</param>
		/// <returns>The area trigger object or null.</returns>
		public static AreaTrigger Area(string areaName)
		{
			return Instance.FindArea(areaName);
		}

		/// <summary>
		/// Find an AreaTrigger by name. This is using FindByName() to find the AreaTrigger.
		/// </summary>
		/// <param name="areaName">The scene name. If null no areas will be returned.</param>
		/// <returns>The area trigger object or null.</returns>
		public AreaTrigger FindArea(string areaName)
		{
			// The error is only logged; the lookup still runs with the null or empty name and then
			// returns null.
			Log.ErrorIf("Game", string.IsNullOrEmpty(areaName), "Can't find area by name with a null string!", gameObject);
			AreaTrigger result = FindByName<AreaTrigger>(areaName);
			return result;
		}

		/// <summary>
		/// This is the main method you must call to inform the register of any type. Using a T : MonoBehaviour as a class is
		/// not required, however the method requires a Unique<see cref="IUnique"/> entity, in any case will return true if T is
		/// a valid entity for the register. If <see cref="isSingleton"/> is true, this behaviour assert that the entity is Unique
		/// of its type and will not return true if an entity of same type is already registered.
		/// </summary>
		/// <param name="obj">Non IUnique Entity that will be registered in the <see cref="Game"/> cache.</param>
		/// <param name="isSingleton">Set to true to force the type to only have one entity</param>
		/// <returns>true if the given Entity was successfully registered.</returns>
		public static bool Register<T>(T obj, bool isSingleton = false) where T : class, IUnique
		{
			System.Type type = typeof(T);
			WeakDictionary<int, object> lookup = Cache.GetOrAdd(type);
			
			int instanceID = obj.GetInstanceID();
			
			// Once a singleton type has any entry, even a stale one not yet cleaned, any further
			// registration for that type fails, including the same object again.
			if (isSingleton && lookup.Count > 0)
			{
				Object context = obj as Object;
				Log.Error("Game", "A Singleton is already registered for the instance: '" + instanceID + "' of type: "+ type, context);
				return false;
			}
			
			// Registering the same instance twice returns false without replacing the stored
			// object.
			if (!lookup.Contains(instanceID))
			{
				lookup.Add(instanceID, obj);
				return true;
			}
			return false;
		}

		/// <summary>
		/// This is the main method you inform the register of any type that is Named and Unique. This is currently
		/// only used in Scene -> AreaTrigger to define Areas that are Unique by their name.
		/// </summary>
		/// <param name="obj">Unique and Named entity</param>
		/// <param name="isSingleton">Set to true to force the type to only have one entity</param>
		/// <returns>true if the given Entity was successfully registered.</returns>
		public static bool RegisterByName<T>(T obj, bool isSingleton = false) where T : class, INamed
		{
			System.Type type = typeof(T);
			WeakDictionary<string, object> lookup = NamedCache.GetOrAdd(type);
			
			if (isSingleton && lookup.Count > 0)
			{
				Log.Error("Game", "A Singleton is already registered for the type: "+ type.Name, obj as Object);
				return false;
			}


			// Objects with no name cannot be found by name, so they are refused, and the return
			// value is false.
			if (string.IsNullOrEmpty(obj.Name))
			{
				return false;
			}
			
			// The first object to register a name keeps it; later objects with the same name are
			// rejected, not swapped in.
			if (!lookup.Contains(obj.Name))
			{
				lookup.Add(obj.Name, obj);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Force the caches to refresh and clean innactive entries.
		/// This might be relevant te be used when the cache depends on <see cref="ManagedBehaviour"/>
		/// disabling themselves when they are destroyed.
		/// </summary>
		public static void RefreshRegister()
		{
			// This uses the field, not the Cache property, so it throws a NullReferenceException
			// when nothing has been registered since start or since shutdown.
			foreach (KeyValuePair<System.Type, WeakDictionary<int, object>> keyValuePair in _cache)
			{
				keyValuePair.Value.ForcedClearMissingValues();
			}
		}

		#endregion

		#region Player and Camera

		/// <summary>
		/// Returns the player script from the scene
		/// </summary>
		/// <header>PRIBEVAN.Game.Player</header>
		public static Player Player
		{
			get
			{
				// A destroyed Player compares equal to null under Unity's rules, so the property
				// searches the registry again after scene changes.
				if (Instance._player != null)
				{
					return Instance._player;
				}
				Instance._player = Find<Player>();
				return Instance._player;
			}
		}

		/// <summary>
		/// Returns the player GameObject from the scene
		/// </summary>
		/// <header>PRIBEVAN.Game.PlayerObject</header>
		public static GameObject PlayerObject
		{
			get
			{
				// Each check of Player may repeat the registry search until a player is
				// registered.
				if (Player == null)
				{					
					Log.ErrorOnce("Game", "Game.Player:Get", "Failed to get player from game, some issues with initialisation", null);
					return null;
				}
				return Player.gameObject;
			}
		}

		/// <summary>
		/// Returns the GameObject holding the UI GameCamera script
		/// </summary>
		/// <header>PRIBEVAN.Game.UICameraObject</header>
		public static GameObject UICameraObject
		{
			get
			{
				if (Instance._uiCameraObject == null)
				{
					GameCamera camera = UICamera;
					if (camera != null)
					{
						Instance._uiCameraObject = camera.gameObject;
					}
				}
				return Instance._uiCameraObject;
			}
		}

		/// <summary>
		/// Returns the GameCamera script of the UI GameObject 
		/// </summary>
		/// <header>PRIBEVAN.Game.UICamera</header>
		public static GameCamera UICamera
		{
			get
			{
				if (Instance._uiCamera == null)
				{
					// This is the first registered GameCamera that passes IsUICamera; with several
					// UI cameras, registration order decides which one is used.
					Instance._uiCamera = Match.FindMatch(FindAll<GameCamera>(), GameCamera.IsUICamera);
					if (Instance._uiCamera == null)
					{
						// ErrorOnce logs under this key once, though the search runs again on
						// every access while it still fails.
						Log.ErrorOnce("Game", "Game.UICamera:Get", "Failed to get camera from game, some issues with initialisation", null);
					}
				}
				return Instance._uiCamera;
			}
		}

		/// <summary>
		/// Returns the GameObject of the World camera - the UI camera game object holds a reference
		/// to the world camera component (and vice-versa)
		/// </summary>
		/// <header>PRIBEVAN.Game.WorldCameraObject</header>
		public static GameObject WorldCameraObject
		{
			get
			{
				if (Instance._worldCameraObject == null)
				{
					GameCamera camera = WorldCamera;
					if (camera != null)
					{
						Instance._worldCameraObject = camera.gameObject;
					}
				}
				return Instance._worldCameraObject;
			}
		}

		/// <summary>
		/// Returns the world camera game component for the world camera game object.
		/// </summary>
		/// <header>PRIBEVAN.Game.WorldCamera</header>
		public static GameCamera WorldCamera
		{
			get
			{
				if (Instance._worldCamera == null)
				{
					Instance._worldCamera = Match.FindMatch(FindAll<GameCamera>(), GameCamera.IsWorldCamera);
					if (Instance._worldCamera == null)
					{
						Log.ErrorOnce("Game", "Game.WorldCamera:Get", "Failed to get camera from game, some issues with initialisation", null);
					}
				}
				return Instance._worldCamera;
			}
		}

		/// <summary>
		/// Returns th world camera (unity) component.
		/// </summary>
		/// <header>PRIBEVAN.Game.Camera</header>
		public static Camera Camera
		{
			get
			{
				if (Instance._camera == null)
				{
					// WorldCameraObject can be null when no world camera is registered, and this
					// call would then throw.
					Instance._camera = WorldCameraObject.GetComponentInChildren<Camera>();
					if (Instance._camera == null)
					{
						Log.ErrorOnce("Game", "Game.Camera:Get", "Failed to get camera from game, some issues with initialisation", null);
					}
				}
				return Instance._camera;
			}
		}

		#endregion
		
		#region Service Implementation
		
		protected override void OnAwake()
		{
			if (!_services)
			{
				_services = ServiceManager.Instance;
			}

			// Starts with no adopted child, so HasAdoptedNewChild is false until AdoptChild runs.
			AdoptedChildName = string.Empty;
		}

		public override void OnShutdown()
		{
			base.OnShutdown();

			// Static caches outlive this instance, so they are dropped here and rebuilt lazily on
			// the next access.
			_cache = null;
			_nameCache = null;
			// The UI and world camera fields are not cleared here and keep their references until
			// Unity destroys those objects.
			_player = null;
			_camera = null;
			_services = null;
		}
		#endregion

		#region Marry Children methods

		public bool HasAdoptedNewChild
		{
			get { return !string.IsNullOrEmpty(AdoptedChildName); }
		}

		public string AdoptedChildName { get; private set; }

		public void AdoptChild(string childName)
		{
			AdoptedChildName = childName;
		}

		#endregion

		#region Resets
		
		[SerializeField] private ServiceManager _services;

		#region Soft Reset
		
		/// <summary>
		/// Clears the adopted child name after the game has been reset.
		/// </summary>
		public override void PostGameReset()
		{
			base.PostGameReset();
			
			AdoptedChildName = string.Empty;
		}

		#endregion
		
		[ContextMenu("Test back to menu")]
		public void GoBackToMenu()
		{
			StartCoroutine(BackToMenuCoroutine());
		}



		// 关闭游戏会话（不退出应用）
		public void CloseGameSession()
		{
			StartCoroutine(CloseGameSessionCoroutine());
		}

		private IEnumerator CloseGameSessionCoroutine()
		{
			// Listeners are told before any scene unloads, while the registry still holds them;
			// the post-reset call runs after caches are cleaned, so only objects still registered
			// are told.
			NotifyPreGameReset();
			// Marks every invalid scene as unloaded in SceneService before the unload starts.
			SceneService.MarkAllInvalidScenesAsUnloaded();
			yield return StartCoroutine(UnloadAllScenes());
			// Assets are released only after the unload finishes, so assets from those scenes
			// count as unused.
			CleanAssetsAndGC();
			CleanGameCache();
			NotifyPostGameReset();
		}

		private void DestroyAllAndReloadGame()
		{

			
			List<GameObject> dontDestroyOnLoadGameObjects = getDontDestroyOnLoadGameObjects();

			for (int i = 0; i < dontDestroyOnLoadGameObjects.Count; i++)
			{
				// Every object kept across scene loads is destroyed except the one with this exact
				// name.
				if (dontDestroyOnLoadGameObjects[i].name != "SteamManager")
				{
					Debug.Log("被销毁："+ dontDestroyOnLoadGameObjects[i].name);
					Destroy(dontDestroyOnLoadGameObjects[i]);
				}

			}
			
			// Loads in single mode, replacing every scene still open.
			SceneManager.LoadScene("Loading");


		}
		private List<GameObject> getDontDestroyOnLoadGameObjects()
		{
			// 获取所有加载在内存中的游戏物体
			List<GameObject> list = new List<GameObject>();

			// FindObjectsOfType returns only active objects, so inactive ones kept across loads
			// are never listed here.
			list.AddRange(FindObjectsOfType<GameObject>());
			
			// 获取每个场景下有的根物体
			for (int j = 0; j < SceneManager.sceneCount; j++)
			{

				UnityEngine.SceneManagement.Scene scene = SceneManager.GetSceneAt(j);
				GameObject[] objects = scene.GetRootGameObjects();

				for (int i = 0; i < objects.Length; i++)
				{
					// What stays after removing the root objects of every listed scene is the root
					// set of the DontDestroyOnLoad scene, plus children.
					list.Remove(objects[i]);
				}
			}

			//移除有父节点的物体
			for (int i = list.Count - 1; i >= 0; i--)
			{
				// Children go with their root when it is destroyed, so only roots are kept.
				if (list[i].transform.parent != null)
				{
					list.RemoveAt(i);
				}
			}

			return list;
		}

		/// <summary>
		/// The rooms, scenes of their own that Navigation loads beside "Art".
		/// </summary>
		private static readonly string[] _roomScenes =
		{
			"Assets/Scenes/Locations/Bathroom.unity",
			"Assets/Scenes/Locations/BathroomSink.unity",
			"Assets/Scenes/Locations/BathroomTub.unity",
			"Assets/Scenes/Locations/Bedroom.unity",
			"Assets/Scenes/Locations/BedroomBed.unity",
			"Assets/Scenes/Locations/BedroomCloset.unity",
			"Assets/Scenes/Locations/Forest.unity",
			"Assets/Scenes/Locations/GrandparentsInside.unity",
			"Assets/Scenes/Locations/GrandparentsOutside.unity",
			"Assets/Scenes/Locations/Kitchen.unity",
			"Assets/Scenes/Locations/KitchenCounter.unity",
			"Assets/Scenes/Locations/KitchenTable.unity",
			"Assets/Scenes/Locations/Lake.unity",
			"Assets/Scenes/Locations/LivingRoom.unity",
			"Assets/Scenes/Locations/Outside.unity",
			"Assets/Scenes/Locations/Outside2.unity",
			"Assets/Scenes/Locations/OutsideStore.unity",
			"Assets/Scenes/Locations/SchoolRoad.unity",
			"Assets/Scenes/Locations/SchoolYard.unity",
			"Assets/Scenes/Locations/Train.unity",
			"Assets/Scenes/Locations/WorkRoom.unity",
		};

		private void RemoveTheScene()
		{
			// Removing these paths from LoadedScenes must happen before the unload, so the menu
			// flow does not treat them as loaded later on.
			foreach (string scene in _roomScenes)
			{
				SceneService.LoadedScenes.Remove(scene);
			}
		}

		private IEnumerator BackToMenuCoroutine()
		{
			RemoveTheScene();
			NotifyPreGameReset();
			yield return StartCoroutine(UnloadAllScenes());

			CleanAssetsAndGC();
			CleanGameCache();

			NotifyPostGameReset();


		}

		private IEnumerator UnloadAllScenes()
		{
			// The rooms loaded beside Art go first, then the game's own scenes.
			yield return SceneService.UnloadScenes(_roomScenes);
			yield return SceneService.UnloadScenes(new string[] 
			{
				"Art", 
				"Live2D",
				"Main"
			});
		}

		private void CleanAssetsAndGC()
		{
			Resources.UnloadUnusedAssets();
			// Resources.UnloadUnusedAssets runs asynchronously and is not awaited, so this
			// collection may run before those assets are freed.
			System.GC.Collect();
		}

		#endregion
		#region Cache Clean

		private void CleanGameCache()
		{
			CleanCache();
			CleanNamedCache();
			System.GC.Collect();
		}

		private static void CleanCache()
		{
			List<System.Type> collected = new List<System.Type>();
			// This uses the _cache field directly, so it throws when the cache is null, for
			// example after OnShutdown.
			foreach (KeyValuePair<System.Type, WeakDictionary<int, object> > pair in _cache)
			{
				// A type entry is dropped only when none of its values is still a live Unity
				// object.
				if (pair.Value.NonNullableUnityObjectCount == 0)
				{
					collected.Add(pair.Key);
				}
			}

			// Removal waits for this second loop, because a Dictionary cannot change while it is
			// being enumerated.
			foreach (System.Type type in collected)
			{
				_cache.Remove(type);
			}
		}

		private static void CleanNamedCache()
		{
			List<System.Type> collected = new List<System.Type>();
			foreach (KeyValuePair<System.Type, WeakDictionary<string, object> > pair in _nameCache)
			{
				if (pair.Value.NonNullableUnityObjectCount == 0)
				{
					collected.Add(pair.Key);
				}
			}

			foreach (System.Type type in collected)
			{
				_nameCache.Remove(type);
			}
		}

		#endregion
		
		#region GameChangeEvents

		private void NotifyPreGameReset()
		{
			// The lookup covers objects registered under the exact type ManagedBehaviour;
			// subclasses registered only under their own type are skipped.
			ManagedBehaviour[] behaviours = Game.FindAll<ManagedBehaviour>();

			foreach (ManagedBehaviour managedBehaviour in behaviours)
			{
				managedBehaviour.PreGameReset();
			}
		}

		private void NotifyPostGameReset()
		{
			ManagedBehaviour[] behaviours = Game.FindAll<ManagedBehaviour>();

			foreach (ManagedBehaviour managedBehaviour in behaviours)
			{
				managedBehaviour.PostGameReset();
			}
		}

		#endregion

		[ContextMenu("Log cached dictionaries")]
		private void LogCachedDictionariesAndCount()
		{
			// This loop has no body, so the menu entry does nothing.
			foreach (KeyValuePair<System.Type, WeakDictionary<int, object> > pair in Cache)
			{
			}
		}

		[ContextMenu("Log cached values in dictionaries")]
		private void LogCachedValuesInDictionaries()
		{
			foreach (KeyValuePair<System.Type, WeakDictionary<int, object> > pair in Cache)
			{
				Debug.Log("#Cached" + pair.Key + "# Looping through all values");
				foreach (KeyValuePair<int, System.WeakReference> valuePair in pair.Value)
				{
					Debug.Log("#Cached" + pair.Key + " type is " + valuePair.Value);
					// A missing reference and a collected target are both reported as NULL.
					if (valuePair.Value == null || valuePair.Value.Target == null)
					{
						Debug.Log("#Cached" + valuePair.Key + "# NULL");
					}
					else
					{
						Object obj = valuePair.Value.Target as Object;
						if (obj == null)
						{
							Debug.Log("#Cached" + pair.Key + "# Non-unity object");
						}
						else
						{
							Debug.Log("#Cached" + pair.Key + "# " + obj.name);
						}
					}
				}
			}
		}

		[ContextMenu("Log cached managebehaviour values")]
		private void LogCachedManagedBehaviour()
		{
			ManagedBehaviour[] mgs = Game.FindAll<ManagedBehaviour>();
			foreach (ManagedBehaviour managedBehaviour in mgs)
			{
				if (managedBehaviour == null) continue;
				Debug.Log("#ManagedFromFind# - Found managed behaviour named " + managedBehaviour.name);
			}

			Dictionary<System.Type, WeakDictionary<int, object>> caches = Cache;
			foreach (KeyValuePair<System.Type, WeakDictionary<int, object>> pair in caches)
			{
				if (pair.Key != typeof(ManagedBehaviour)) continue;

				foreach (object o in pair.Value)
				{
					ManagedBehaviour managedBehaviour = o as ManagedBehaviour;
					if (managedBehaviour == null) continue;					
					Debug.Log("#ManagedFromDictionary# - Found managed behaviour named " + managedBehaviour.name);
				}
			}
		}
	}

	public static class GizmoManager
	{
		public static void DrawSphereColliderGizmo(SphereCollider collider, Color color)
		{
			Gizmos.color = color;
			Vector3 scale = collider.transform.lossyScale;  // To account for parent's scale
			// A sphere collider scales its radius by the largest axis of lossyScale, e.g. a scale
			// of (1, 3, 2) with radius 0.5 draws a sphere of radius 1.5.
			float maxScale = Mathf.Max(scale.x,scale.y,scale.z);
			Gizmos.DrawSphere(collider.transform.TransformPoint(collider.center), maxScale *  collider.radius);
			// Resets the matrix so later gizmo draws are not affected by a matrix set elsewhere.
			Gizmos.matrix = Matrix4x4.identity;
		}

		public static void DrawBoxColliderGizmo(BoxCollider collider, Color color)
		{
			Gizmos.color = color;

			Vector3 scale = Vector3.Scale(collider.size, collider.transform.lossyScale);  // To account for parent's scale

			// TransformPoint already includes the object's position, so subtracting and adding it
			// back leaves the world-space center unchanged.
			Vector3 posLocal = collider.transform.TransformPoint(collider.center) - collider.transform.position;
			Vector3 pos = collider.transform.position + posLocal;

			// Rotation goes into the matrix and scale into the cube's size, so the box keeps its
			// proportions under rotation.
			Gizmos.matrix = Matrix4x4.TRS(pos, collider.transform.rotation, Vector3.one);

			Gizmos.DrawCube(Vector3.zero, scale);
			Gizmos.matrix = Matrix4x4.identity;
		}
	}
}
