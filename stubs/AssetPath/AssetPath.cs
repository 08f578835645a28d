// Stand-in for AssetPath (third-party AssetPathAttribute asset): a string field holding an asset path, and turning such a path into a Resources.Load path.
using System;

public static class AssetPath
{
    /// <summary>Marks a string field as a path to an asset of the given type (inspector only).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class Attribute : UnityEngine.PropertyAttribute
    {
        public Attribute(Type type, bool showPreview = true)
        {
            Type = type;
        }

        public Type Type { get; }
    }

    /// <summary>
    /// "Assets/Art/Resources/Icons/Sun.png" gives "Icons/Sun": the part after the last
    /// "Resources/" folder, without the extension. A path already in that form comes back the same.
    /// With logErrors, a project path outside any Resources folder is logged.
    /// </summary>
    public static string ConvertToResourcesPath(string projectPath, bool logErrors = true)
    {
        if (string.IsNullOrEmpty(projectPath))
            return string.Empty;
        string path = projectPath.Replace('\\', '/');
        const string resources = "Resources/";
        int index = path.LastIndexOf(resources, StringComparison.Ordinal);
        if (index >= 0 && (index == 0 || path[index - 1] == '/'))
            path = path.Substring(index + resources.Length);
        else if (logErrors && path.StartsWith("Assets/", StringComparison.Ordinal))
            UnityEngine.Debug.LogError("AssetPath: " + projectPath + " is not inside a Resources folder");
        int dot = path.LastIndexOf('.');
        if (dot > path.LastIndexOf('/'))
            path = path.Substring(0, dot);
        return path;
    }
}
