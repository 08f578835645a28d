using System;
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN.Scenes;
using PRIBEVAN.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PRIBEVAN
{
	/// <summary>
	/// Loads and unloads scenes through Unity's SceneManager and keeps the list of scenes it has
	/// loaded. Scenes are given by name ("Main", "Locations/Kitchen") or by asset path
	/// ("Assets/Scenes/Locations/Kitchen.unity"); the list holds asset paths.
	/// </summary>
	public class SceneService : Service<SceneService>
	{
		private static readonly List<string> _loadedScenes = new List<string>();

		/// <summary>
		/// Number of load and unload operations still running.
		/// </summary>
		private static int _pendingOperations;

		/// <summary>
		/// Asset paths of the scenes loaded through this service.
		/// </summary>
		public static List<string> LoadedScenes
		{
			get { return _loadedScenes; }
		}

		/// <summary>
		/// Progress of the current load, from 0 to 100.
		/// </summary>
		public static float CurrentPercentage { get; private set; }

		/// <summary>
		/// True once the service is set up and no scene is loading or unloading.
		/// </summary>
		public override bool IsLoaded
		{
			get { return IsSetup() && _pendingOperations == 0; }
		}

		public static bool IsSceneLoaded(string scene)
		{
			return _loadedScenes.Contains(SceneAttribute.GetAssetPathWithExtension(scene));
		}

		public static void MarkSceneAsUnloaded(string scene)
		{
			_loadedScenes.Remove(SceneAttribute.GetAssetPathWithExtension(scene));
		}

		/// <summary>
		/// Drops the listed scenes that Unity no longer has loaded.
		/// </summary>
		public static void MarkAllInvalidScenesAsUnloaded()
		{
			_loadedScenes.RemoveAll(path => !SceneManager.GetSceneByName(SceneAttribute.ConvertToName(path)).isLoaded);
		}

		/// <summary>
		/// Loads the scene unless it is already loaded, then calls onReady with the given name.
		/// A single load replaces every listed scene.
		/// </summary>
		public static IEnumerator LoadScene(string scene, Action<string> onReady, LoadSceneMode mode)
		{
			string path = SceneAttribute.GetAssetPathWithExtension(scene);
			if (!_loadedScenes.Contains(path))
			{
				_pendingOperations++;
				AsyncOperation operation = SceneManager.LoadSceneAsync(SceneAttribute.ConvertToName(scene), mode);
				while (operation != null && !operation.isDone)
				{
					CurrentPercentage = operation.progress * 100f;
					yield return null;
				}
				_pendingOperations--;
				CurrentPercentage = 100f;

				if (operation == null)
				{
					Log.Error("SceneService", "Could not load scene '" + scene + "'");
					yield break;
				}

				if (mode == LoadSceneMode.Single)
				{
					_loadedScenes.Clear();
				}
				_loadedScenes.Add(path);
			}

			if (onReady != null)
			{
				onReady(scene);
			}
		}

		/// <summary>
		/// Loads the scenes one after another; with a single load only the first replaces the
		/// open scenes and the rest are added to it.
		/// </summary>
		public static IEnumerator LoadScenes(IEnumerable<string> scenes, LoadSceneMode mode)
		{
			foreach (string scene in scenes)
			{
				yield return LoadScene(scene, null, mode);
				mode = LoadSceneMode.Additive;
			}
		}

		/// <summary>
		/// Loads the scenes like LoadScenes, running the root's load behaviours after each one.
		/// </summary>
		public static IEnumerator LoadScenesBehaviour(IEnumerable<string> scenes, AbstractSceneRoot root, LoadSceneMode mode)
		{
			foreach (string scene in scenes)
			{
				yield return LoadScene(scene, null, mode);
				mode = LoadSceneMode.Additive;
				yield return root.OnSceneLoad(scene);
			}
		}

		/// <summary>
		/// Unloads the scenes that Unity has loaded and drops them from the list.
		/// </summary>
		public static IEnumerator UnloadScenes(IEnumerable<string> scenes)
		{
			foreach (string scene in scenes)
			{
				string name = SceneAttribute.ConvertToName(scene);
				if (SceneManager.GetSceneByName(name).isLoaded)
				{
					_pendingOperations++;
					AsyncOperation operation = SceneManager.UnloadSceneAsync(name);
					while (operation != null && !operation.isDone)
					{
						yield return null;
					}
					_pendingOperations--;
				}
				MarkSceneAsUnloaded(scene);
			}
		}
	}
}
