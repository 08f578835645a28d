// Stand-in for UnityEngine.AssetBundle / AssetBundleManifest / Hash128 / Caching (Unity engine): a bundle is a local
// folder whose files are its assets (read like Resources); the manifest bundle describes the bundle folders beside it;
// the cache keeps copies under Application.persistentDataPath/AssetBundleCache.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    [Serializable]
    public struct Hash128 : IEquatable<Hash128>
    {
        readonly string m_Hex;

        Hash128(string hex) { m_Hex = hex; }

        public bool isValid => !string.IsNullOrEmpty(m_Hex) && m_Hex.Trim('0').Length > 0;

        public static Hash128 Parse(string hashString)
        {
            var hex = (hashString ?? "").Trim().ToLowerInvariant();
            hex = hex.Length > 32 ? hex.Substring(0, 32) : hex.PadRight(32, '0');
            foreach (var c in hex)
                if (!Uri.IsHexDigit(c)) return new Hash128(new string('0', 32));
            return new Hash128(hex);
        }

        internal static Hash128 Compute(byte[] data)
        {
            using var md5 = MD5.Create();
            var sb = new StringBuilder();
            foreach (var b in md5.ComputeHash(data)) sb.Append(b.ToString("x2"));
            return new Hash128(sb.ToString());
        }

        public override string ToString() => m_Hex ?? new string('0', 32);
        public bool Equals(Hash128 other) => ToString() == other.ToString();
        public override bool Equals(object obj) => obj is Hash128 h && Equals(h);
        public override int GetHashCode() => ToString().GetHashCode();
        public static bool operator ==(Hash128 a, Hash128 b) => a.Equals(b);
        public static bool operator !=(Hash128 a, Hash128 b) => !a.Equals(b);
    }

    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

        string m_Folder;
        string m_Source;

        internal static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => s_Loaded.ToArray();

        internal static void ResetState()
        {
            foreach (var b in s_Loaded.ToArray()) b.Unload(false);
        }

        internal static AssetBundle Open(string folder, string source)
        {
            if (!Directory.Exists(folder)) return null;
            foreach (var b in s_Loaded)
                if (b.m_Source == source)
                {
                    Debug.LogError("The AssetBundle '" + source + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                    return null;
                }
            var bundle = new AssetBundle { m_Folder = folder, m_Source = source, name = Path.GetFileName(source.TrimEnd('/', '\\')).ToLowerInvariant() };
            s_Loaded.Add(bundle);
            return bundle;
        }

        IEnumerable<string> Files()
        {
            foreach (var f in Directory.GetFiles(m_Folder, "*", SearchOption.AllDirectories))
                if (!f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) yield return f;
        }

        string AssetName(string file) => "assets/" + Path.GetRelativePath(m_Folder, file).Replace('\\', '/').ToLowerInvariant();

        string Find(string name)
        {
            foreach (var f in Files())
                if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(AssetName(f), name, StringComparison.OrdinalIgnoreCase))
                    return f;
            return null;
        }

        public bool Contains(string name) => Find(name) != null;

        public string[] GetAllAssetNames()
        {
            var list = new List<string>();
            foreach (var f in Files())
                if (!f.EndsWith(".unity", StringComparison.OrdinalIgnoreCase)) list.Add(AssetName(f));
            return list.ToArray();
        }

        public string[] GetAllScenePaths()
        {
            var list = new List<string>();
            foreach (var f in Files())
                if (f.EndsWith(".unity", StringComparison.OrdinalIgnoreCase)) list.Add(AssetName(f));
            return list.ToArray();
        }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));

        public Object LoadAsset(string name, Type type)
        {
            if (m_Destroyed) return null;
            if (type == typeof(AssetBundleManifest) && name == "AssetBundleManifest")
                return new AssetBundleManifest(Path.GetDirectoryName(m_Folder.TrimEnd('/', '\\')), Path.GetFileName(m_Folder.TrimEnd('/', '\\')));
            var file = Find(name);
            return file == null ? null : Resources.FromFile(file, type);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // unloadAllLoadedObjects is ignored; in Unity, true also destroys the assets already
            // loaded from the bundle.
            s_Loaded.Remove(this);
            m_Destroyed = true;
        }
    }

    // The manifest lists the bundle folders that sit beside the manifest bundle; a bundle's hash is made from its files.
    public class AssetBundleManifest : Object
    {
        readonly string m_Folder;
        readonly string m_Self;

        internal AssetBundleManifest(string folder, string self)
        {
            m_Folder = folder;
            m_Self = self;
            name = "AssetBundleManifest";
        }

        public string[] GetAllAssetBundles()
        {
            var list = new List<string>();
            if (Directory.Exists(m_Folder))
                foreach (var d in Directory.GetDirectories(m_Folder))
                    if (!string.Equals(Path.GetFileName(d), m_Self, StringComparison.OrdinalIgnoreCase)) list.Add(Path.GetFileName(d).ToLowerInvariant());
            list.Sort(StringComparer.Ordinal);
            return list.ToArray();
        }

        /// <summary>
        /// This is always empty here; Unity's manifest returns the dependencies recorded when the
        /// bundles were built.
        /// </summary>
        public string[] GetAllDependencies(string assetBundleName) => new string[0];

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            // The hash is worked out from the folder's file paths and bytes on each call; Unity's
            // manifest returns the hash stored at build time.
            var dir = Path.Combine(m_Folder, assetBundleName);
            if (!Directory.Exists(dir)) return default;
            return Caching.HashFolder(dir);
        }
    }

    public static class Caching
    {
        internal static string CacheFolder => Path.Combine(Application.persistentDataPath, "AssetBundleCache");

        internal static string EntryFolder(string urlOrName, Hash128 hash)
        {
            var name = Path.GetFileName(urlOrName.Split('?')[0].TrimEnd('/'));
            return Path.Combine(CacheFolder, name, hash.ToString());
        }

        internal static Hash128 HashFolder(string dir)
        {
            var files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            using var ms = new MemoryStream();
            foreach (var f in files)
            {
                var rel = Encoding.UTF8.GetBytes(Path.GetRelativePath(dir, f).Replace('\\', '/'));
                ms.Write(rel, 0, rel.Length);
                var bytes = File.ReadAllBytes(f);
                ms.Write(bytes, 0, bytes.Length);
            }
            return Hash128.Compute(ms.ToArray());
        }

        public static bool IsVersionCached(string url, Hash128 hash) => Directory.Exists(EntryFolder(url, hash));

        public static bool CleanCache()
        {
            // The whole folder is deleted and success is always reported; Unity returns false when
            // a cached bundle is in use.
            if (Directory.Exists(CacheFolder)) Directory.Delete(CacheFolder, true);
            return true;
        }

        internal static void Store(string sourceFolder, string entryFolder)
        {
            foreach (var f in Directory.GetFiles(sourceFolder, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(entryFolder, Path.GetRelativePath(sourceFolder, f));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(f, target, true);
            }
        }
    }
}
