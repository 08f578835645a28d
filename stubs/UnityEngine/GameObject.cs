// Stand-in for UnityEngine.GameObject (Unity engine): active state, tag, layer, components, Find, SendMessage, hierarchy, scene.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> m_Components = new List<Component>();
        Transform m_Transform;
        bool m_ActiveSelf = true;
        string m_Tag = "Untagged";
        internal SceneData m_Scene;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            SetName(name);
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            AttachTransform(rect ? new RectTransform() : new Transform());
            Engine.RegisterGameObject(this);
            MoveToSceneSilently(SceneManager.ActiveSceneData);
            if (components != null)
                foreach (var t in components)
                    if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        GameObject(bool forClone) { }

        internal static GameObject CreateForClone(GameObject source)
        {
            var go = new GameObject(true);
            go.SetName(source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.m_Tag = source.m_Tag;
            go.layer = source.layer;
            go.AttachTransform(source.transform is RectTransform ? new RectTransform() : new Transform());
            Engine.RegisterGameObject(go);
            go.MoveToSceneSilently(SceneManager.ActiveSceneData);
            return go;
        }

        void AttachTransform(Transform t)
        {
            t.m_GameObject = this;
            m_Transform = t;
            m_Components.Insert(0, t);
        }

        internal List<Component> ComponentList => m_Components;

        public Transform transform => m_Transform;
        public GameObject gameObject => this;

        /// <summary>
        /// Any int is stored here, while Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as a tag here and CompareTag only compares strings, while Unity
        /// raises an error for a tag that is not defined in the project's tag list.
        /// </summary>
        public string tag
        {
            get => m_Tag;
            set => m_Tag = value ?? "Untagged";
        }

        public bool CompareTag(string tag) => m_Tag == tag;

        public Scene scene => new Scene(m_Scene);

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed) return false;
                var p = m_Transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            m_ActiveSelf = value;
            RefreshActivation(this);
        }

        internal void SetActiveSilently(bool value) => m_ActiveSelf = value;

        // Brings the behaviours of the subtree in line with their active state (Awake, OnEnable, OnDisable).
        internal static void RefreshActivation(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) mb.RefreshState();
            if (!go.activeInHierarchy) Engine.StopCoroutinesOf(go);
            foreach (var child in go.m_Transform.ChildList.ToArray())
                RefreshActivation(child.gameObject);
        }

        internal void MoveToScene(SceneData scene)
        {
            if (m_Transform.parent != null) return;
            MoveToSceneSilently(scene);
        }

        internal void MoveToSceneSilently(SceneData scene)
        {
            m_Scene = scene;
            foreach (var child in m_Transform.ChildList) child.gameObject.MoveToSceneSilently(scene);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform))
            {
                if (m_Transform is RectTransform rt) return rt;
                return ReplaceTransformWithRect();
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1 })
                    if (t != null && GetComponent(t) == null && !t.IsAbstract) AddComponent(t);
            var c = AddComponentSilently(componentType);
            if (c is MonoBehaviour mb) mb.RefreshState();
            return c;
        }

        internal Component AddComponentSilently(Type componentType)
        {
            if (componentType.IsAbstract) throw new ArgumentException("Cannot add an abstract component: " + componentType);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            GameObjectCloner.FillSerializedDefaults(c);
            m_Components.Add(c);
            Engine.RegisterComponent(c);
            c.OnAddedInternal();
            return c;
        }

        RectTransform ReplaceTransformWithRect()
        {
            var old = m_Transform;
            var rt = new RectTransform();
            rt.m_GameObject = this;
            old.CopyLocalTo(rt);
            rt.TakeHierarchyFrom(old);
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        internal void RemoveComponentInternal(Component c) => m_Components.Remove(c);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (!c.m_Destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            var c = GetComponent(type);
            if (c != null) return c;
            foreach (var child in m_Transform.ChildList)
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> results, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in m_Components)
                if (!c.m_Destroyed && c is T t) results.Add(t);
            foreach (var child in m_Transform.ChildList)
                child.gameObject.CollectInChildren(results, includeInactive);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);

        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);

        Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (var t = m_Transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // ---- find ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var path = name.TrimStart('/');
            var slash = path.IndexOf('/');
            var first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in Engine.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (slash < 0)
                {
                    if (go.name == first) return go;
                    continue;
                }
                if (go.name != first || (name.StartsWith("/") && go.transform.parent != null)) continue;
                var found = go.transform.Find(path.Substring(slash + 1));
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        // ---- messages ----

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        bool Deliver(string methodName, object value)
        {
            bool any = false;
            foreach (var c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
                var m = Messages.Find(c.GetType(), methodName, value);
                if (m == null) continue;
                any = true;
                var ps = m.GetParameters();
                Lifecycle.Invoke(m, mb, ps.Length == 0 ? null : new[] { value });
            }
            return any;
        }
    }

    // Finds methods called by name, the way Unity's messages and Invoke do (any access, declared on the type or a base).
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MethodInfo[] Candidates(Type type, string name)
        {
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue((type, name), out var found)) return found;
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
                found = list.ToArray();
                s_Cache[(type, name)] = found;
                return found;
            }
        }

        internal static MethodInfo Find(Type type, string name, object value)
        {
            MethodInfo noArg = null;
            foreach (var m in Candidates(type, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) { noArg ??= m; continue; }
                var pt = ps[0].ParameterType;
                if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) return m;
            }
            return noArg;
        }

        internal static MethodInfo FindNoArg(Type type, string name)
        {
            foreach (var m in Candidates(type, name))
                if (m.GetParameters().Length == 0) return m;
            return null;
        }
    }
}
