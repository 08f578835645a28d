// Stand-in for UnityEngine.Resources (Unity engine): loads assets from files under the registered Resources folders
// (text files as TextAsset, images as blank Texture2D/Sprite placeholders, .json as ScriptableObject data) and
// assets the host registers in code (e.g. prefabs).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly List<string> s_Folders = new List<string>();
        static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        static readonly string[] s_TextExtensions = { ".json", ".txt", ".bytes", ".yarn", ".csv", ".xml", ".html", ".htm", ".yaml", ".md" };
        static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".gif", ".bmp", ".tif", ".tiff", ".exr" };

        // ---- host-facing (not Unity API) ----

        /// <summary>Host-facing: adds a folder whose files Resources.Load finds (searched in the order added).</summary>
        public static void AddFolder(string folder)
        {
            var full = Path.GetFullPath(folder);
            if (!s_Folders.Contains(full)) s_Folders.Add(full);
        }

        /// <summary>Host-facing: makes an asset built in code loadable at a resource path. A GameObject becomes a prefab:
        /// it leaves the scene (no more messages, not found by Find) and is marked active, so its copies start active.
        /// Build it inactive, so that its own behaviours don't wake.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) Engine.MakePrefab(go);
            s_Registered[Normalize(path)] = asset;
        }

        internal static void ResetState() => s_Cache.Clear();

        static string Normalize(string path) => path.Replace('\\', '/').Trim('/');

        // ---- Unity API ----

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = Normalize(path);
            if (s_Cache.TryGetValue((path.ToLowerInvariant(), systemTypeInstance), out var cached) && cached != null) return cached;
            var asset = LoadUncached(path, systemTypeInstance);
            if (asset != null) s_Cache[(path.ToLowerInvariant(), systemTypeInstance)] = asset;
            return asset;
        }

        static Object LoadUncached(string path, Type type)
        {
            if (s_Registered.TryGetValue(path, out var registered) && registered != null)
            {
                if (type.IsInstanceOfType(registered)) return registered;
                if (registered is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            foreach (var file in FindFiles(path))
            {
                var asset = FromFile(file, type);
                if (asset != null) return asset;
            }
            return null;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in Engine.EnumerateObjects(typeof(T), true)) list.Add((T)o);
            foreach (var a in s_Cache.Values)
                if (a is T t && !a.m_Destroyed && !list.Contains(t)) list.Add(t);
            if (typeof(T).IsAssignableFrom(typeof(AssetBundle)))
                foreach (var b in AssetBundle.GetAllLoadedAssetBundles())
                    if (b is T t && !list.Contains(t)) list.Add(t);
            return list.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            if (assetToUnload is GameObject || assetToUnload is Component)
            {
                Debug.LogError("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components / AssetBundles or GameManagers");
                return;
            }
            foreach (var key in new List<(string, Type)>(s_Cache.Keys))
                if (ReferenceEquals(s_Cache[key], assetToUnload)) s_Cache.Remove(key);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        // ---- files ----

        static IEnumerable<string> FindFiles(string path)
        {
            var dirPart = Path.GetDirectoryName(path)?.Replace('\\', '/') ?? "";
            var name = Path.GetFileName(path);
            foreach (var folder in s_Folders)
            {
                var dir = FindDirectory(folder, dirPart);
                if (dir == null) continue;
                foreach (var file in Directory.GetFiles(dir))
                    if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)
                        && !file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                        yield return file;
            }
        }

        // Walks down from the folder, matching each part of the relative path without regard to case (as on Unity's usual platforms).
        static string FindDirectory(string folder, string relative)
        {
            if (!Directory.Exists(folder)) return null;
            var dir = folder;
            foreach (var part in relative.Split('/'))
            {
                if (part.Length == 0) continue;
                var exact = Path.Combine(dir, part);
                if (Directory.Exists(exact)) { dir = exact; continue; }
                string match = null;
                foreach (var d in Directory.GetDirectories(dir))
                    if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { match = d; break; }
                if (match == null) return null;
                dir = match;
            }
            return dir;
        }

        internal static Object FromFile(string file, Type type)
        {
            var ext = Path.GetExtension(file).ToLowerInvariant();
            var name = Path.GetFileNameWithoutExtension(file);
            bool isText = Array.IndexOf(s_TextExtensions, ext) >= 0;
            bool isImage = Array.IndexOf(s_ImageExtensions, ext) >= 0;

            if (isText && type.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset(name, File.ReadAllBytes(file));
            if (ext == ".json" && typeof(ScriptableObject).IsAssignableFrom(type))
                return SerializedJson.LoadScriptableObject(File.ReadAllText(file), type, name);
            if (isImage)
            {
                var tex = new Texture2D(2, 2) { name = name };
                tex.LoadImage(File.ReadAllBytes(file));
                if (type.IsAssignableFrom(typeof(Texture2D))) return tex;
                if (type == typeof(Sprite))
                {
                    var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    sprite.name = name;
                    return sprite;
                }
            }
            return null;
        }
    }
}
