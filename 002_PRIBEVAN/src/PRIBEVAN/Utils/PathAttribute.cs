/*
 * Field attribute describing a file location under the project's data path. It holds a subfolder,
 * a lower-cased extension with a leading dot and a path type, and GetFilepathFromName builds full
 * file paths from them.
 */
using System;
using UnityEngine;

namespace PRIBEVAN.Utils
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class PathAttribute : PropertyAttribute
    {
        string _subFolder;

        string _extension = string.Empty;

        PathType _pathType;

        public PathAttribute(string folder, string extension, PathType type = PathType.File)
        {
            // A null extension throws here. For example, "TXT" becomes ".txt", ".json" is kept as
            // it is, and an empty string stays empty with no dot.
            extension = extension.ToLowerInvariant();

            if (!extension.StartsWith(".") && !string.IsNullOrEmpty(extension))
            {
                _extension = "." + extension;
            }
            else
            {
                _extension = extension;
            }

            _subFolder = folder;
            _pathType = type;
        }

        public string SubFolder => _subFolder;

        public string Extension => _extension;

        public PathType PathType => _pathType;

        public string PluginsFolder => "Plugins/";

        public string ResourceFolder => "Resources/";

        public string SceneFolder => "Scenes/";

        /// <summary>
        /// For example, subfolder Data gives dataPath + "/Data/", and the name level1 with
        /// extension .json then gives .../Data/level1.json.
        /// </summary>
        public string SubFolderFilepath => Application.dataPath + "/" + SubFolder + "/";

        public string GetFilepathFromName(string name, bool includeExtension = true)
        {
            if (!includeExtension)
            {
                return SubFolderFilepath + name;
            }
            return SubFolderFilepath + name + Extension;
        }
    }
}
