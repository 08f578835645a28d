using System;

namespace PRIBEVAN
{
	public class PathUtil
	{
		private string assetPath;

		public PathUtil(string postProcessPath)
		{
			Log.Error("Utils", "You are using an PathUtil outside of the unity editor. This util creates a lot of garbage because of the string ops in the constructor. Consider using the PathAttribute or this classes static methods at runtime");
			
			// Splitting on both '/' and '.' means the last two parts are the file name and
			// extension, so a path needs at least one folder, a name and an extension. A name with
			// extra periods splits into more parts and lands in Folders.
			string[] parts = postProcessPath.Split('/','.');
			ProjectPath = postProcessPath;
			FoldersString = GetFolderPath(parts);
			// Throws if the path has fewer than two parts, such as a bare name with no period.
			Filename = parts[parts.Length-2];
			Extension = parts[parts.Length-1];
			
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append(ProjectFolder);
			// With no folders, a separator is still added so the name does not run into
			// ProjectFolder, which already ends in "/".
			if(Folders.Length == 0)
			{
				builder.Append("/");
			}
			
			for(int i=0;i<Folders.Length;i++)
			{
				builder.Append(Folders[i]);
				builder.Append("/");
			}
			builder.Append(Filename);
			builder.Append(".");
			builder.Append(Extension);
			Filepath = builder.ToString();
		}

		#region Properties
		public string ProjectPath { get; private set; }
		public string Filepath { get; private set; }
		public string Filename { get; private set; }
		public string Extension { get; private set; }
		public string FoldersString { get; private set; }
		public string[] Folders { get; private set; }
		public static string ProjectFolder
		{
			get { return projectFolder; }
		}

		public string AssetPath
		{
			get
			{
				if(string.IsNullOrEmpty(assetPath))
				{
					// Computed lazily and cached; an empty result is recomputed on every access.
					assetPath = FileToAssetPath(Filepath);
				}
				return assetPath;
			}
		}
		#endregion


		//Returns the path from the assets to the file
		private string GetFolderPath(string[] pathParts)
		{
			System.Text.StringBuilder folderPath = new System.Text.StringBuilder(string.Empty);

			// Everything but the trailing name and extension counts as a folder, e.g.
			// "Assets/Art/hero.png" gives folders "Assets" and "Art".
			int keepParts = pathParts.Length-2;
			Folders = new string[keepParts];
			for(int i=0;i<keepParts;i++)
			{
				Folders[i] = pathParts[i];
				folderPath.Append(pathParts[i]);
				folderPath.Append("/");
			}

			return folderPath.ToString();
		}


		#region Statics
		//--------------------- Statics ---------------------
		public static string GetFilepath(string subfolder, string filename = null)
		{
			// A null filename gives a trailing "/", producing the subfolder path that
			// FileToRelativePath strips off.
			return UnityEngine.Application.dataPath + "/" + subfolder + "/" + filename;
		}

		public static string GetExtension(string path)
		{
			//this will give you the extension - even in the case were there are multiple periods "."
			var periodIndex = path.LastIndexOf(".");
			if (periodIndex != -1)
	    		return path.Substring(periodIndex + 1);
			else return null;
		}

		public static string RemoveExtension(string filepath)
		{
			int lastPeriodIndex = filepath.LastIndexOf(".");
			if(lastPeriodIndex == -1) { return filepath; }
			return filepath.Substring(0, lastPeriodIndex);
		}


		public static string AssetToFilepath(string assetPath)
		{
			// Only logs; the prefix is still added, so a non-asset path comes back malformed
			// rather than rejected.
			if(!assetPath.StartsWith("Assets"))
			{
				Log.Error("Utils", "Asset path did not start with Assets, this is not an asset path.");
			}
			return ProjectFolder + assetPath;
		}

		public static string FileToProjectPath(string filePath)
		{
			if(filePath.StartsWith("Assets")) { return filePath; }

			// Uses the first "Assets" found, so a folder higher up whose name contains "Assets" is
			// matched instead of the project's own.
			int indexOfAssets = filePath.IndexOf("Assets");
			if(indexOfAssets == -1) { return null; }
			return filePath.Substring(indexOfAssets);
		}

		//If you pass in the full file path i.e C://blah it will return the correct assetpath
		//If you pass in an asset path it just returns the asset path
		public static string FileToAssetPath(string filePath, bool removeExtension = true)
		{
			// Paths already in asset form come back unchanged, extension included, whatever
			// removeExtension says.
			if(filePath.StartsWith("Assets")) { return filePath; }
	
			// Only works when filePath begins with the same dataPath string; otherwise "Assets" is
			// put in front of the whole absolute path.
			string assetPath = "Assets" + filePath.Replace(UnityEngine.Application.dataPath, string.Empty);
			return removeExtension ? RemoveExtension(assetPath) : assetPath;
		}

		//Converts a full file path into a path relative to the resource folder (Resource paths omit the file extension)
		public static string FileToResourcePath(string filePath)
		{
			int indexOfResourceInPath = filePath.IndexOf("Resources");
			if(indexOfResourceInPath == -1) return filePath;
			// The extra 1 also removes the separator after "Resources", e.g.
			// ".../Resources/Rules/a.json" becomes "Rules/a".
			string resourcePath = filePath.Remove(0, indexOfResourceInPath + ("Resources".Length + 1));
		    return RemoveExtension(resourcePath);
		}

		//Converts a full file path into a path relative to the subfolder parameter passed in
		//Removes the extension
		public static string FileToRelativePath(string filepath, string subfolder, bool removeExtension = true)
		{
			if (string.IsNullOrEmpty(subfolder))
			{
				Log.Error("Utils", "Subfolder was null, couldn't convert filepath to relative path under the subfolder");
				return filepath;
			}

			// Only logs; Replace below then leaves the path unchanged apart from removing the
			// extension.
			Log.ErrorIf("Utils", filepath.Contains(subfolder) == false, "Filepath '" + filepath + "' does not contain the subfolder: '" + subfolder + "'");

			var subfolderPath = GetFilepath(subfolder);
		    // Subfolder path ends in "/", so the result has no leading separator.
		    var relativePath = filepath.Replace(subfolderPath, string.Empty);
		    return removeExtension ? RemoveExtension(relativePath) : relativePath;
		}

		public static string FileToFilename(string filepath, bool removeExtension = true)
		{
			// Despite its name, this holds the index of the last "/", not an underscore.
			int lastUnderscore = filepath.LastIndexOf("/");
			if(lastUnderscore == -1) return filepath;
			string filename = filepath.Substring(lastUnderscore + 1);
			return removeExtension ? RemoveExtension(filename) : filename;
		}



		/// <summary>
		/// Converts the filepath based on the path type passed in
		/// </summary>
		/// <param name="filepath">The original absolute filepath </param>
		/// <param name="subfolder"> Only for PathType.Relative, i.e Resources, Streaming Assets </param>
		/// <param name="type"> Conversion Type </param>
		public static string ConvertFilepath(string filepath, string subfolder, PathType type)
		{
			switch (type)
			{
				case PathType.Relative:
					return FileToRelativePath(filepath, subfolder);
			}
			// Every other type goes to the two-argument overload, which refuses Relative.
			return ConvertFilepath(filepath, type);
		}

		/// <summary>
		/// Converts the filepath to the other types of path supported by this class
		/// </summary>
		/// <returns>The converted path</returns>
		/// <param name="filepath">Filepath.</param>
		/// <param name="output">Output.</param>
		public static string ConvertFilepath(string filepath, PathType type)
		{
			switch (type)
			{
				case PathType.File:
					Log.Error("Utils", "No conversion necessary...");
					return filepath;
				case PathType.Asset:
					return FileToAssetPath(filepath);
				case PathType.Resource:
					return FileToResourcePath(filepath);
				case PathType.ProjectPath:
					return FileToProjectPath(filepath);
				case PathType.Relative:
					Log.Error("Utils", "Can't convert to a relative path without the relative folder, use the alternative overloaded method");
					return filepath;
				case PathType.Name:
					return FileToFilename(filepath);
			}
			Log.Error("Utils", "Conversion not implemented for: "+ type);
			return filepath;
		}

		/// <summary>
		/// Everything before "/Assets" in dataPath plus a trailing "/", so asset paths can be
		/// appended straight after it.
		/// </summary>
		private static string projectFolder = (UnityEngine.Application.dataPath.Substring(0, UnityEngine.Application.dataPath.LastIndexOf("/Assets")) + "/");
		#endregion
	}
}
