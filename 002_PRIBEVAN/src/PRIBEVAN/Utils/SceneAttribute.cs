/*
 * Converts scene names and paths between the Assets-relative, Scenes-relative and bare-name forms
 * of .unity files, and lists the scenes found under the data path's Scenes folder.
 * ConvertScenePath does the shared work in three steps, each adding or stripping one part: the
 * Scenes/ folder, then the extension, then the Assets/ prefix. The public helpers fix those three
 * switches. GetAll gets files from FileSystemUtilities and reshapes each path by the requested
 * type before filtering.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PRIBEVAN.Utils
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class SceneAttribute : PropertyAttribute
	{
		const string Extension = ".unity";
		public bool IncludeTestScenes;
		public string Filter;

		static string AssetsFolder => "Assets/";
		static string SceneFolder => "Scenes/";
		/// <summary>
		/// This path uses the platform separator, while the Assets/ and Scenes/ constants used in
		/// the conversions always use forward slashes.
		/// </summary>
		public static string SceneFolderFilepath { get { return Application.dataPath + Path.DirectorySeparatorChar + "Scenes"; } }

		public static string GetSceneFilepath(string sceneName, bool includeExtension = true)
		{
			if (!includeExtension)
			{
				return SceneFolderFilepath + Path.DirectorySeparatorChar + sceneName;
			}

			return SceneFolderFilepath + Path.DirectorySeparatorChar + sceneName + Extension;
		}

		public static string GetAssetPathWithExtension(string sceneName)
		{
			return ConvertScenePath(sceneName, true, true, true);
		}

		public static string GetAssetPathWithoutExtension(string sceneName)
		{
			return ConvertScenePath(sceneName, true, false, true);
		}

		public static string GetRelativePathWithExtension(string sceneName)
		{
			return ConvertScenePath(sceneName, false, true, true);
		}

		public static string GetRelativePathWithoutExtension(string sceneName)
		{
			return ConvertScenePath(sceneName, false, false, true);
		}

		/// <summary>
		/// Subfolders beneath Scenes/ are kept: Assets/Scenes/Levels/A.unity becomes Levels/A,
		/// whereas ConvertToRawName returns A.
		/// </summary>
		public static string ConvertToName(string scenePath)
		{
			return ConvertScenePath(scenePath, false, false, false);
		}

		public static string ConvertToRawName(string scenePath)
		{
			// Replace removes every occurrence of .unity, not only a trailing one. The text after
			// the last platform separator is tried first, then the alternate separator, then a
			// slash; a trailing separator skips that check. Assets/Scenes/Menu.unity gives Menu.
			scenePath = scenePath.Replace(Extension, string.Empty);
			int index = scenePath.LastIndexOf(Path.DirectorySeparatorChar);
			if (index != -1 && (index + 1) < scenePath.Length)
			{
				return scenePath.Substring(index + 1);
			}

			index = scenePath.LastIndexOf(Path.AltDirectorySeparatorChar);
			if (index != -1 && (index + 1) < scenePath.Length)
			{
				return scenePath.Substring(index + 1);
			}

			index = scenePath.LastIndexOf("/", StringComparison.Ordinal);
			if (index != -1 && (index + 1) < scenePath.Length)
			{
				return scenePath.Substring(index + 1);
			}

			return scenePath;
		}

		static string ConvertScenePath(string scenePath, bool assetPathPrefix = true, bool extensionSuffix = true, bool containsSceneFolder = true)
		{
			// With all three switches true, "Menu" gains Scenes/, then .unity, then Assets/, which
			// gives Assets/Scenes/Menu.unity.
			if (containsSceneFolder)
			{
				if (!scenePath.StartsWith(SceneFolder) && !scenePath.StartsWith(AssetsFolder + SceneFolder))
				{
					scenePath = SceneFolder + scenePath;
				}
			}
			else
			{
				// Replace strips every occurrence of the prefix text, not only the leading one.
				if (scenePath.StartsWith(SceneFolder))
				{
					scenePath = scenePath.Replace(SceneFolder, string.Empty);
				}
				else if (scenePath.StartsWith(AssetsFolder + SceneFolder))
				{
					scenePath = scenePath.Replace(AssetsFolder + SceneFolder, string.Empty);
				}
			}

			if (extensionSuffix)
			{
				if (!scenePath.EndsWith(Extension))
				{
					scenePath = scenePath + Extension;
				}
			}
			else
			{
				if (scenePath.EndsWith(Extension))
				{
					scenePath = scenePath.Replace(Extension, string.Empty);
				}
			}

			if (assetPathPrefix)
			{
				if (!scenePath.StartsWith(AssetsFolder))
				{
					scenePath = AssetsFolder + scenePath;
				}

				return scenePath;
			}

			return scenePath.Replace(AssetsFolder, string.Empty);
		}

		public static string[] GetAll(ScenePathType pathType = ScenePathType.Full, string filter = null, bool includeTestScenes = false)
		{
			try
			{
				var files = FileSystemUtilities.FindFilesInDirectories(SceneFolderFilepath, Extension, includeTestScenes, System.IO.SearchOption.AllDirectories);
				switch (pathType)
				{
					case ScenePathType.Full:
						break;
					case ScenePathType.AssetPath:
						for (var i = 0; i < files.Count; i++)
						{
							// Cutting the data path's length minus the six characters of "Assets"
							// keeps the path from Assets onward, so <dataPath>/Scenes/A.unity
							// becomes Assets/Scenes/A.
							files[i] = files[i].Remove(0, Application.dataPath.Length - "Assets".Length).Replace(Extension, string.Empty);
						}
						break;
					case ScenePathType.BeneathScenePath:
						for (var i = 0; i < files.Count; i++)
						{
							// Cutting the Scenes folder path plus one separator leaves the part
							// beneath it, for example Levels/A.
							files[i] = files[i].Remove(0, SceneFolderFilepath.Length + 1).Replace(Extension, string.Empty);
						}
						break;
					case ScenePathType.NameOnly:
						for (var i = 0; i < files.Count; i++)
						{
							files[i] = System.IO.Path.GetFileNameWithoutExtension(files[i]);
						}
						break;
				}

				if (string.IsNullOrEmpty(filter))
				{
					return files.ToArray();
				}

				var result = new List<string>();
				for (var i = 0; i < files.Count; i++)
				{
					// The filter is a case-sensitive substring test on the path after it has been
					// reshaped.
					if (files[i].Contains(filter))
					{
						result.Add(files[i]);
					}
				}
				return result.ToArray();
			}
			catch (Exception exception)
			{
				// Any exception, including one from the file search, is logged, and an empty array
				// is returned.
				Log.Error("Build", "Failed to add scenes to build: " + exception.Message + "\n\n" + exception.StackTrace);
			}

			return new string[0];
		}
	}
}
