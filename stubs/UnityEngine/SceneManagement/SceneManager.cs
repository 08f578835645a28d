// Stand-in for UnityEngine.SceneManagement (Unity engine scenes): named scenes built in code by builders the host registers,
// single/additive loading, async operations progressing over frames, and the scene events.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    internal sealed class SceneData
    {
        static int s_NextHandle;
        internal readonly int handle = ++s_NextHandle;
        internal string name;
        internal string path;
        internal int buildIndex = -1;
        internal bool isLoaded;
    }

    [Serializable]
    public struct Scene : IEquatable<Scene>
    {
        readonly SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        internal SceneData Data => m_Data;

        internal int handle => m_Data?.handle ?? 0;
        public string name => m_Data?.name;
        public string path => m_Data?.path;
        public int buildIndex => m_Data?.buildIndex ?? -1;
        public bool isLoaded => m_Data != null && m_Data.isLoaded;
        public bool IsValid() => m_Data != null;
        public int rootCount => GetRootGameObjects().Length;

        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            GetRootGameObjects(list);
            return list.ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            if (m_Data == null) return;
            foreach (var go in Engine.AllGameObjects())
                if (go.m_Scene == m_Data && go.transform.parent == null) rootGameObjects.Add(go);
        }

        public static bool operator ==(Scene a, Scene b) => a.m_Data == b.m_Data;
        public static bool operator !=(Scene a, Scene b) => a.m_Data != b.m_Data;
        public bool Equals(Scene other) => m_Data == other.m_Data;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        sealed class Operation
        {
            public AsyncOperation op;
            public int framesLeft;
            public bool unload;
            public string name;
            public LoadSceneMode mode;
            public SceneData scene;
        }

        static readonly Dictionary<string, Action<Scene>> s_Builders = new Dictionary<string, Action<Scene>>(StringComparer.OrdinalIgnoreCase);
        static readonly List<string> s_BuildScenes = new List<string>();
        static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly List<Operation> s_Operations = new List<Operation>();
        static SceneData s_Active;
        static SceneData s_DontDestroy;

        /// <summary>Frames an async load or unload takes before it completes.</summary>
        const int AsyncFrames = 2;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        // ---- host-facing ----

        /// <summary>Host-facing (not Unity API): registers the code that creates a scene's objects when the scene loads.
        /// The name is the scene's name ("Main") or path ("Locations/Kitchen", "Assets/Scenes/Locations/Kitchen.unity");
        /// the registration order gives the build indices.</summary>
        public static void RegisterSceneBuilder(string name, Action<Scene> build)
        {
            var key = Key(name);
            s_Builders[key] = build;
            if (!s_BuildScenes.Exists(n => string.Equals(n, key, StringComparison.OrdinalIgnoreCase))) s_BuildScenes.Add(key);
        }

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

        internal static SceneData ActiveSceneData
        {
            get
            {
                if (s_Active == null)
                {
                    s_Active = new SceneData { name = "Untitled", path = "", isLoaded = true, buildIndex = -1 };
                    s_Loaded.Add(s_Active);
                }
                return s_Active;
            }
        }

        internal static SceneData DontDestroyOnLoadScene =>
            s_DontDestroy ??= new SceneData { name = "DontDestroyOnLoad", path = "", isLoaded = true, buildIndex = -1 };

        internal static void ResetState()
        {
            s_Loaded.Clear();
            s_Operations.Clear();
            s_Active = null;
            s_DontDestroy = null;
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }

        // ---- queries ----

        public static int sceneCount => s_Loaded.Count;

        public static Scene GetActiveScene() => new Scene(ActiveSceneData);

        public static bool SetActiveScene(Scene scene)
        {
            var data = scene.Data;
            if (data == null || !data.isLoaded || !s_Loaded.Contains(data)) return false;
            SetActive(data);
            return true;
        }

        static void SetActive(SceneData data)
        {
            var old = s_Active;
            s_Active = data;
            if (old != data) activeSceneChanged?.Invoke(new Scene(old), new Scene(data));
        }

        public static Scene GetSceneAt(int index) => new Scene(s_Loaded[index]);

        public static Scene GetSceneByName(string name)
        {
            var key = Key(name);
            foreach (var s in s_Loaded)
                if (string.Equals(s.name, key, StringComparison.OrdinalIgnoreCase) || string.Equals(Key(s.path), key, StringComparison.OrdinalIgnoreCase))
                    return new Scene(s);
            return default;
        }

        public static Scene GetSceneByPath(string scenePath) => GetSceneByName(scenePath);

        // ---- loading ----

        static string NameOfIndex(int index) => index >= 0 && index < s_BuildScenes.Count ? s_BuildScenes[index] : null;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode, 0);

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            var name = NameOfIndex(sceneBuildIndex);
            if (name == null) { Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded."); return; }
            Queue(name, mode, 0);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode, AsyncFrames);

        static AsyncOperation Queue(string sceneName, LoadSceneMode mode, int frames)
        {
            var o = new Operation { op = new AsyncOperation(), framesLeft = frames, name = sceneName, mode = mode };
            s_Operations.Add(o);
            return o.op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var data = scene.Data;
            if (data == null || !data.isLoaded) return null;
            var o = new Operation { op = new AsyncOperation(), framesLeft = AsyncFrames, unload = true, scene = data };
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
                if (!o.unload && !o.op.allowSceneActivation)
                {
                    o.op.progress = 0.9f;
                    continue;
                }
                s_Operations.Remove(o);
                if (o.unload) Unload(o.scene);
                else Load(o.name, o.mode);
                o.op.Complete();
            }
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            var key = Key(sceneName);
            var builder = FindBuilder(key);
            if (builder == null && !s_Builders.ContainsKey(key))
                Debug.Log("Scene '" + sceneName + "' has no builder: it loads empty.");
            if (mode == LoadSceneMode.Single)
            {
                foreach (var s in s_Loaded.ToArray()) Unload(s);
                Time.levelLoadTime = Time.time;
            }
            var data = new SceneData
            {
                name = Path.GetFileName(key),
                path = "Assets/Scenes/" + key + ".unity",
                isLoaded = true,
                buildIndex = s_BuildScenes.FindIndex(n => string.Equals(n, key, StringComparison.OrdinalIgnoreCase))
            };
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
            if (mode == LoadSceneMode.Single || previous == null || !previous.isLoaded)
            {
                s_Active = previous;
                SetActive(data);
            }
            else
            {
                s_Active = previous;
            }
            sceneLoaded?.Invoke(new Scene(data), mode);
        }

        static void Unload(SceneData data)
        {
            if (!data.isLoaded) return;
            foreach (var go in Engine.AllGameObjects())
                if (go.m_Scene == data && go.transform.parent == null) Engine.DestroyNow(go);
            data.isLoaded = false;
            s_Loaded.Remove(data);
            if (s_Active == data)
                s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : null;
            sceneUnloaded?.Invoke(new Scene(data));
        }
    }
}
