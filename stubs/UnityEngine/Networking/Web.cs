// Stand-in for UnityEngine.WWW and UnityEngine.Networking.UnityWebRequest (Unity engine web access): there is no server;
// file:// URLs and plain paths are read from disk, and http(s) URLs map to the folder UnityWebRequest.LocalRoot (set by
// the host): "https://any.host/a/b" -> LocalRoot/a/b. A missing file or an unset root gives an error result.
using System;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>Host-facing (not Unity API): the local folder that http(s) URLs map to; null means no network.</summary>
        public static string LocalRoot { get; set; }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError => error != null && responseCode == 0;
        public bool isHttpError => responseCode >= 400;
        public bool isError => error != null;
        public ulong downloadedBytes { get; private set; }

        long m_ContentLength = -1;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, "HEAD");

        // Resolves the URL to a local path; the error is set when it can't be reached.
        internal static string Resolve(string url, out string error, out long code)
        {
            error = null;
            code = 200;
            string path;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                if (LocalRoot == null)
                {
                    error = "Cannot resolve destination host";
                    code = 0;
                    return null;
                }
                var uri = new Uri(url);
                path = Path.Combine(LocalRoot, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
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
                code = 404;
                return null;
            }
            return path;
        }

        internal static long SizeOf(string path)
        {
            if (File.Exists(path)) return new FileInfo(path).Length;
            long size = 0;
            foreach (var f in Directory.GetFiles(path, "*", SearchOption.AllDirectories)) size += new FileInfo(f).Length;
            return size;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var path = Resolve(url, out var err, out var code);
            error = err;
            responseCode = code;
            if (path != null)
            {
                m_ContentLength = SizeOf(path);
                if (method != "HEAD") downloadedBytes = (ulong)m_ContentLength;
            }
            isDone = true;
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.Complete();
            return op;
        }

        [Obsolete("Use SendWebRequest.")]
        public AsyncOperation Send() => SendWebRequest();

        public string GetResponseHeader(string name)
        {
            if (string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase) && m_ContentLength >= 0)
                return m_ContentLength.ToString();
            return null;
        }

        public void Abort() { }

        public void Dispose() { }
    }
}

namespace UnityEngine
{
    [Obsolete("Use UnityWebRequest.")]
    public class WWW : IDisposable
    {
        readonly string m_Path;
        readonly Hash128? m_Hash;
        AssetBundle m_Bundle;

        public string url { get; }
        public string error { get; }
        public bool isDone => true;
        public float progress => 1f;

        public WWW(string url) : this(url, null) { }

        WWW(string url, Hash128? hash)
        {
            this.url = url;
            m_Hash = hash;
            if (hash.HasValue && Caching.IsVersionCached(url, hash.Value))
            {
                m_Path = Caching.EntryFolder(url, hash.Value);
                return;
            }
            m_Path = UnityWebRequest.Resolve(url, out var err, out _);
            error = err;
            if (m_Path != null && hash.HasValue && Directory.Exists(m_Path))
            {
                var entry = Caching.EntryFolder(url, hash.Value);
                Caching.Store(m_Path, entry);
                m_Path = entry;
            }
        }

        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) => new WWW(url, hash);

        public byte[] bytes => m_Path != null && File.Exists(m_Path) ? File.ReadAllBytes(m_Path) : new byte[0];

        public string text => Encoding.UTF8.GetString(bytes);

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && m_Path != null && Directory.Exists(m_Path))
                    m_Bundle = AssetBundle.Open(m_Path, m_Hash.HasValue ? url + "#" + m_Hash.Value : url);
                return m_Bundle;
            }
        }

        public void Dispose() { }
    }
}
