// Stand-in for UnityEngine.WWW and UnityEngine.Networking.UnityWebRequest (Unity engine web access): there is no server;
// file:// URLs and plain paths are read from disk, and http(s) URLs map to the folder UnityWebRequest.LocalRoot (set by
// the host): "https://any.host/a/b" -> LocalRoot/a/b. A missing file or an unset root gives an error result.
using System;
using System.IO;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>Host-facing (not Unity API): the local folder that http(s) URLs map to; null means no network.</summary>
        public static string LocalRoot { get; set; }

        readonly string m_Url;
        long m_ContentLength = -1;

        public int timeout { get; set; }
        public string error { get; private set; }
        public bool isError => error != null;

        UnityWebRequest(string url) { m_Url = url; }

        // A HEAD request: only the headers (here Content-Length) are answered.
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri);

        // Resolves the URL to a local path, or gives the error the request would end with.
        internal static string Resolve(string url, out string error)
        {
            error = null;
            string path;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                if (LocalRoot == null)
                {
                    error = "Cannot resolve destination host";
                    return null;
                }
                path = Path.Combine(LocalRoot, Uri.UnescapeDataString(new Uri(url).AbsolutePath).TrimStart('/'));
            }
            else if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = new Uri(url).LocalPath;
            }
            else
            {
                path = url;
            }
            if (!File.Exists(path) && !Directory.Exists(path))
            {
                error = "HTTP/1.1 404 Not Found";
                return null;
            }
            return path;
        }

        // The request completes at once: there is no transfer to wait for.
        [Obsolete("Use SendWebRequest.")]
        public AsyncOperation Send()
        {
            var path = Resolve(m_Url, out var err);
            error = err;
            if (path != null)
            {
                m_ContentLength = 0;
                if (File.Exists(path)) m_ContentLength = new FileInfo(path).Length;
                else foreach (var f in Directory.GetFiles(path, "*", SearchOption.AllDirectories)) m_ContentLength += new FileInfo(f).Length;
            }
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        public string GetResponseHeader(string name)
        {
            if (string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase) && m_ContentLength >= 0)
                return m_ContentLength.ToString();
            return null;
        }

        public void Dispose() { }
    }
}

namespace UnityEngine
{
    [Obsolete("Use UnityWebRequest.")]
    public class WWW : IDisposable
    {
        readonly string m_Url;
        readonly string m_Path;
        readonly Hash128? m_Hash;
        AssetBundle m_Bundle;

        readonly int m_StartFrame = Time.frameCount;

        public string error { get; }
        // The answer is there at the next frame: a request never completes within the frame that made it.
        public bool isDone => Time.frameCount > m_StartFrame;
        public float progress => isDone ? 1f : 0f;

        public WWW(string url) : this(url, null) { }

        WWW(string url, Hash128? hash)
        {
            m_Url = url;
            m_Hash = hash;
            if (hash.HasValue && Caching.IsVersionCached(url, hash.Value))
            {
                m_Path = Caching.EntryFolder(url, hash.Value);
                return;
            }
            m_Path = UnityWebRequest.Resolve(url, out var err);
            error = err;
            if (m_Path != null && hash.HasValue && Directory.Exists(m_Path))
            {
                var entry = Caching.EntryFolder(url, hash.Value);
                Caching.Store(m_Path, entry);
                m_Path = entry;
            }
        }

        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) => new WWW(url, hash);

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && m_Path != null && Directory.Exists(m_Path))
                    m_Bundle = AssetBundle.Open(m_Path, m_Hash.HasValue ? m_Url + "#" + m_Hash.Value : m_Url);
                return m_Bundle;
            }
        }

        public void Dispose() { }
    }
}
