// Stand-in for UnityEngine.Component / Behaviour / MonoBehaviour (Unity engine): lifecycle messages by reflection, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;

        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
        internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value); }

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        internal virtual void OnAddedInternal() { }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                OnEnabledChanged();
            }
        }

        internal void SetEnabledSilently(bool value) => m_Enabled = value;

        internal virtual void OnEnabledChanged() { }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnabledCalled;

        internal override void OnEnabledChanged() => RefreshState();

        // Calls Awake / OnEnable / OnDisable as the behaviour's enabled and active state require.
        internal void RefreshState()
        {
            if (m_Destroyed || m_GameObject == null) return;
            if (!m_Awoken && m_GameObject.activeInHierarchy)
            {
                m_Awoken = true;
                Lifecycle.Call(this, "Awake");
                if (m_Destroyed) return;
            }
            bool shouldRun = m_Awoken && enabled && m_GameObject.activeInHierarchy;
            if (shouldRun == m_EnabledCalled) return;
            m_EnabledCalled = shouldRun;
            Lifecycle.Call(this, shouldRun ? "OnEnable" : "OnDisable");
        }

        internal override void OnDestroyInternal()
        {
            if (m_EnabledCalled)
            {
                m_EnabledCalled = false;
                Lifecycle.Call(this, "OnDisable");
            }
            Engine.StopCoroutinesOf(this);
            Engine.CancelInvokesOf(this);
            if (m_Awoken) Lifecycle.Call(this, "OnDestroy");
            base.OnDestroyInternal();
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopAllCoroutines() => Engine.StopCoroutinesOf(this);

        // ---- invoke ----

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        /// <summary>
        /// Unity also offers InvokeRepeating and name-filtered CancelInvoke and IsInvoking; this
        /// stub has only these unfiltered forms.
        /// </summary>
        public void CancelInvoke() => Engine.CancelInvokesOf(this);
        public bool IsInvoking() => Engine.IsInvoking(this);
    }

    // Calls the Unity messages (Awake, Start, Update ...) that a behaviour declares, by reflection; exceptions are logged as Unity does.
    static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Get(Type type, string name)
        {
            lock (s_Cache)
            {
                if (!s_Cache.TryGetValue((type, name), out var m))
                {
                    m = null;
                    foreach (var c in Messages.Candidates(type, name))
                        if (c.GetParameters().Length == 0 || name == "OnApplicationPause" || name == "OnApplicationFocus") { m = c; break; }
                    s_Cache[(type, name)] = m;
                }
                return m;
            }
        }

        internal static object Call(Object b, string name, object arg = null)
        {
            var m = Get(b.GetType(), name);
            if (m == null) return null;
            return Invoke(m, b, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                var result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb && m.Name == "Start" && !mb.m_Destroyed)
                    return mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
