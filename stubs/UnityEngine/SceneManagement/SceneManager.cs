// Stand-in for UnityEngine.SceneManagement (Unity engine scenes): named scenes whose objects are made in code by builders
// the host registers; single/additive loading at the start of the next frame, async operations progressing over frames.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    internal sealed class SceneData
    {
        internal string name;
        internal string path;
        internal bool isLoaded;
    }

    [Serializable]
    public struct Scene : IEquatable<Scene>
    {
        readonly SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        internal SceneData Data => m_Data;

        public string name => m_Data?.name;
        public bool isLoaded => m_Data != null && m_Data.isLoaded;

        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            if (m_Data != null)
                foreach (var go in Engine.AllGameObjects())
                    if (go.m_Scene == m_Data && go.transform.parent == null) list.Add(go);
            return list.ToArray();
        }

        public bool Equals(Scene other) => m_Data == other.m_Data;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => m_Data?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        sealed class Operation
        {
            public AsyncOperation op;
            public int framesLeft;
            public string name;
            public LoadSceneMode mode;
            public SceneData unload;
        }

        static readonly Dictionary<string, Action<Scene>> s_Builders = new Dictionary<string, Action<Scene>>(StringComparer.OrdinalIgnoreCase);
        static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly List<Operation> s_Operations = new List<Operation>();
        static SceneData s_Active;
        static SceneData s_DontDestroy;

        // Frames an async load or unload takes to complete.
        const int AsyncFrames = 2;

        /// <summary>Host-facing (not Unity API): registers the code that makes a scene's objects when the scene loads.
        /// The name is the scene's name ("Main") or path ("Locations/Kitchen", "Assets/Scenes/Locations/Kitchen.unity").
        /// A scene without a builder loads empty.</summary>
        public static void RegisterSceneBuilder(string name, Action<Scene> build) => s_Builders[Key(name)] = build;

        // "Assets/Scenes/Locations/Kitchen.unity" and "Locations/Kitchen" give "Locations/Kitchen".
        static string Key(string nameOrPath)
        {
            var n = nameOrPath.Replace('\\', '/');
            if (n.EndsWith(".unity", StringComparison.OrdinalIgnoreCase)) n = n.Substring(0, n.Length - 6);
            if (n.StartsWith("Assets/Scenes/", StringComparison.OrdinalIgnoreCase)) n = n.Substring(14);
            else if (n.StartsWith("Assets/", StringComparison.OrdinalIgnoreCase)) n = n.Substring(7);
            return n;
        }

        static Action<Scene> FindBuilder(string key)
        {
            if (s_Builders.TryGetValue(key, out var b)) return b;
            var bare = Path.GetFileName(key);
            foreach (var pair in s_Builders)
                if (string.Equals(Path.GetFileName(pair.Key), bare, StringComparison.OrdinalIgnoreCase)) return pair.Value;
            return null;
        }

        // The scene new objects go to; before any load, an empty "Untitled" scene.
        internal static SceneData ActiveSceneData
        {
            get
            {
                if (s_Active == null)
                {
                    s_Active = new SceneData { name = "Untitled", path = "", isLoaded = true };
                    s_Loaded.Add(s_Active);
                }
                return s_Active;
            }
        }

        internal static SceneData DontDestroyOnLoadScene =>
            s_DontDestroy ??= new SceneData { name = "DontDestroyOnLoad", path = "", isLoaded = true };

        internal static void ResetState()
        {
            s_Loaded.Clear();
            s_Operations.Clear();
            s_Active = null;
            s_DontDestroy = null;
        }

        public static int sceneCount => s_Loaded.Count;

        public static Scene GetActiveScene() => new Scene(ActiveSceneData);

        public static Scene GetSceneAt(int index) => new Scene(s_Loaded[index]);

        public static Scene GetSceneByName(string name)
        {
            var key = Key(name);
            foreach (var s in s_Loaded)
                if (string.Equals(s.name, key, StringComparison.OrdinalIgnoreCase) || string.Equals(Key(s.path), key, StringComparison.OrdinalIgnoreCase))
                    return new Scene(s);
            return default;
        }

        // Unity loads a scene at the end of the frame; here it loads at the start of the next one.
        public static void LoadScene(string sceneName) => Queue(new Operation { name = sceneName, mode = LoadSceneMode.Single });

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) =>
            Queue(new Operation { name = sceneName, mode = mode, framesLeft = AsyncFrames });

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var data = GetSceneByName(sceneName).Data;
            if (data == null) return null;
            return Queue(new Operation { unload = data, framesLeft = AsyncFrames });
        }

        static AsyncOperation Queue(Operation o)
        {
            o.op = new AsyncOperation();
            s_Operations.Add(o);
            return o.op;
        }

        // Called at the start of each frame by the stand-in player loop: advances the queued loads and unloads in order.
        internal static void ProcessOperations()
        {
            foreach (var o in s_Operations.ToArray())
            {
                if (o.framesLeft > 0)
                {
                    o.framesLeft--;
                    o.op.progress = 0.9f * (AsyncFrames - o.framesLeft) / AsyncFrames;
                    if (o.framesLeft > 0) continue;
                }
                s_Operations.Remove(o);
                if (o.unload != null) Unload(o.unload);
                else Load(o.name, o.mode);
                o.op.Complete();
            }
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            var key = Key(sceneName);
            var builder = FindBuilder(key);
            if (builder == null) Debug.Log("Scene '" + sceneName + "' has no builder: it loads empty.");
            if (mode == LoadSceneMode.Single)
                foreach (var s in s_Loaded.ToArray()) Unload(s);
            var data = new SceneData { name = Path.GetFileName(key), path = "Assets/Scenes/" + key + ".unity", isLoaded = true };
            s_Loaded.Add(data);
            var previous = s_Active;
            s_Active = data;
            try
            {
                builder?.Invoke(new Scene(data));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            // A single load makes the new scene the active one; an additive load keeps the active scene.
            if (mode == LoadSceneMode.Additive && previous != null && previous.isLoaded) s_Active = previous;
        }

        static void Unload(SceneData data)
        {
            foreach (var go in Engine.AllGameObjects())
                if (go.m_Scene == data && go.transform.parent == null) Engine.DestroyNow(go);
            data.isLoaded = false;
            s_Loaded.Remove(data);
            if (s_Active == data) s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : null;
        }
    }
}
