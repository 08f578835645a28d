// Stand-in for Unity's player loop (not a Unity API): the host drives frames with Engine.Frame; it keeps every live object,
// calls Start/Update/LateUpdate, resumes coroutines, fires Invokes and carries out end-of-frame destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        sealed class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        static readonly List<(Object obj, float due)> s_PendingDestroy = new List<(Object, float)>();

        /// <summary>True once Application.Quit was called; the host ends its loop.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Raised by Reset, after the objects are destroyed, so other stand-ins can clear their statics.</summary>
        public static event Action Resetting;

        internal static bool InEndOfFrame { get; private set; }

        /// <summary>Runs one frame of deltaSeconds (unscaled): Start, FixedUpdate, Update, Invokes, coroutines, LateUpdate,
        /// end-of-frame coroutines, then the destroys that are due.</summary>
        public static void Frame(float deltaSeconds)
        {
            Time.Advance(deltaSeconds);
            SceneManager.ProcessOperations();

            foreach (var b in s_Behaviours.ToArray())
            {
                if (b.m_Started || !b.m_EnabledCalled || b.m_Destroyed) continue;
                b.m_Started = true;
                Lifecycle.Call(b, "Start");
            }
            // FixedUpdate runs exactly once per frame here, whatever deltaSeconds is; Unity
            // instead calls it once for each elapsed fixed timestep, so zero or several times in
            // one frame.
            CallOnRunning("FixedUpdate");
            CallOnRunning("Update");
            RunInvokes();

            foreach (var c in s_Coroutines.ToArray())
                if (!c.m_Finished && c.m_Wait != Coroutine.Wait.EndOfFrame && c.Ready) c.Step();

            CallOnRunning("LateUpdate");
            Camera.Render();

            InEndOfFrame = true;
            try
            {
                foreach (var c in s_Coroutines.ToArray())
                    if (!c.m_Finished && c.m_Wait == Coroutine.Wait.EndOfFrame && c.m_ResumeFrame <= Time.frameCount) c.Step();
            }
            finally
            {
                InEndOfFrame = false;
            }

            DestroyDue();
            Input.EndFrame();
        }

        static void CallOnRunning(string message)
        {
            foreach (var b in s_Behaviours.ToArray())
                if (b.m_Started && b.m_EnabledCalled && !b.m_Destroyed) Lifecycle.Call(b, message);
        }

        /// <summary>Destroys every object and clears the stand-ins' state (clock, scenes, input, coroutines, quit flag)
        /// so a test starts clean. Registered Resources folders, scene builders, paths and the web root stay.</summary>
        public static void Reset()
        {
            foreach (var go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null) DestroyNow(go);
            foreach (var so in s_ScriptableObjects.ToArray()) DestroyNow(so);
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_ScriptableObjects.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            QuitRequested = false;
            Time.Reset();
            Input.ResetState();
            SceneManager.ResetState();
            PlayerPrefs.ResetState();
            Resources.ResetState();
            AssetBundle.ResetState();
            Application.ResetState();
            Resetting?.Invoke();
        }

        internal static void RequestQuit()
        {
            if (QuitRequested) return;
            foreach (var b in s_Behaviours.ToArray())
                if (!b.m_Destroyed && b.m_Awoken) Lifecycle.Call(b, "OnApplicationQuit");
            QuitRequested = true;
        }

        // ---- registries ----

        internal static void RegisterGameObject(GameObject go) => s_GameObjects.Add(go);

        internal static void RegisterComponent(Component c)
        {
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
        }

        internal static void RegisterScriptableObject(ScriptableObject so) => s_ScriptableObjects.Add(so);

        // Takes a hierarchy out of the scene, as a prefab asset: no messages, coroutines or Find.
        internal static void MakePrefab(GameObject root)
        {
            foreach (var t in root.GetComponentsInChildren<Transform>(true))
            {
                var go = t.gameObject;
                StopCoroutinesOf(go);
                s_GameObjects.Remove(go);
                foreach (var c in go.ComponentList)
                    if (c is MonoBehaviour mb) s_Behaviours.Remove(mb);
                go.m_Scene = null;
            }
            root.SetActiveSilently(true);
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (var go in s_GameObjects.ToArray())
                if (!go.m_Destroyed) yield return go;
        }

        internal static IEnumerable<Object> EnumerateObjects(Type type, bool includeInactive)
        {
            if (type.IsAssignableFrom(typeof(ScriptableObject)) || typeof(ScriptableObject).IsAssignableFrom(type))
                foreach (var so in s_ScriptableObjects.ToArray())
                    if (!so.m_Destroyed && type.IsInstanceOfType(so)) yield return so;
            foreach (var go in AllGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.ComponentList.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add((obj, Time.time + delay));
        }

        static void DestroyDue()
        {
            var due = s_PendingDestroy.FindAll(e => e.due <= Time.time);
            s_PendingDestroy.RemoveAll(e => e.due <= Time.time);
            foreach (var entry in due) DestroyNow(entry.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    c.OnDestroyInternal();
                    c.gameObject?.RemoveComponentInternal(c);
                    if (c is MonoBehaviour mb) s_Behaviours.Remove(mb);
                    break;
                case ScriptableObject so:
                    so.OnDestroyInternal();
                    s_ScriptableObjects.Remove(so);
                    break;
                default:
                    obj.OnDestroyInternal();
                    break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroying) return;
            go.m_Destroying = true;
            foreach (var c in go.ComponentList.ToArray())
                if (!(c is Transform)) c.OnDestroyInternal();
            foreach (var child in go.transform.ChildList.ToArray())
                DestroyGameObject(child.gameObject);
            StopCoroutinesOf(go);
            go.transform.DetachFromParent();
            foreach (var c in go.ComponentList)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour mb) s_Behaviours.Remove(mb);
            }
            s_GameObjects.Remove(go);
            go.m_Destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void RemoveCoroutine(Coroutine c) => s_Coroutines.Remove(c);

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in s_Coroutines.ToArray())
                if (ReferenceEquals(c.m_Owner, owner) && c.m_Routine == routine) c.Stop();
        }

        internal static void StopCoroutinesOf(MonoBehaviour owner)
        {
            foreach (var c in s_Coroutines.ToArray())
                if (ReferenceEquals(c.m_Owner, owner)) c.Stop();
        }

        internal static void StopCoroutinesOf(GameObject go)
        {
            foreach (var c in s_Coroutines.ToArray())
                if (ReferenceEquals(c.m_Owner.m_GameObject, go)) c.Stop();
        }

        // ---- invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            s_Invokes.Add(new PendingInvoke { owner = owner, method = method, due = Time.time + time });
        }

        internal static void CancelInvokesOf(MonoBehaviour owner) => s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner));

        internal static bool IsInvoking(MonoBehaviour owner) => s_Invokes.Exists(i => ReferenceEquals(i.owner, owner));

        static void RunInvokes()
        {
            foreach (var inv in s_Invokes.ToArray())
            {
                if (inv.due > Time.time) continue;
                if (!s_Invokes.Remove(inv)) continue;
                if (inv.owner.m_Destroyed) continue;
                var m = Messages.FindNoArg(inv.owner.GetType(), inv.method);
                if (m == null)
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else
                    Lifecycle.Invoke(m, inv.owner, null);
            }
        }
    }
}
