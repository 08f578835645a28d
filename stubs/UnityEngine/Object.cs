// Stand-in for UnityEngine.Object (Unity engine base object): names, ids, Instantiate, Destroy and Unity's "destroyed == null".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Object
    {
        static int s_NextInstanceId;

        readonly int m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextInstanceId);
        string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_Destroying;

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value;

        public int GetInstanceID() => m_InstanceId;

        public override int GetHashCode() => m_InstanceId;

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && m_Destroyed;
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        // ---- Instantiate ----

        public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);

        static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var copy = (Object)original.MemberwiseCloneObject();
                copy.m_Name = original.name + "(Clone)";
                if (copy is ScriptableObject so) ScriptableObject.Register(so);
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            var clone = GameObjectCloner.CloneHierarchy(sourceGo, map);
            clone.SetName(sourceGo.name + "(Clone)");
            var t = clone.transform;
            if (parent != null) t.SetParentSilently(parent, false);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            if (!position.HasValue && parent != null && worldPositionStays)
            {
                t.position = sourceGo.transform.position;
                t.rotation = sourceGo.transform.rotation;
            }
            GameObjectCloner.RemapReferences(map);
            GameObject.RefreshActivation(clone);
            if (original is GameObject) return clone;
            return map.TryGetValue(original, out var c) ? c : null;
        }

        object MemberwiseCloneObject()
        {
            var copy = (Object)MemberwiseClone();
            typeof(Object).GetField("m_InstanceId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, System.Threading.Interlocked.Increment(ref s_NextInstanceId));
            return copy;
        }

        // ---- Destroy ----

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            Engine.DestroyNow(obj);
        }

        internal virtual void OnDestroyInternal() { m_Destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            var root = go.transform.root.gameObject;
            root.MoveToScene(SceneManagement.SceneManager.DontDestroyOnLoadScene);
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (var o in Engine.EnumerateObjects(type, includeInactive)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (var o in Engine.EnumerateObjects(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);

        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var list = new List<Object>();
            foreach (var o in Engine.EnumerateObjects(type, includeInactive)) list.Add(o);
            return list.ToArray();
        }
    }

    // Copies a GameObject hierarchy the way Instantiate does: same components, fields copied shallowly,
    // references into the copied hierarchy pointed at their copies.
    static class GameObjectCloner
    {
        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = GameObject.CreateForClone(source);
            map[source] = clone;
            map[source.transform] = clone.transform;
            source.transform.CopyLocalTo(clone.transform);
            foreach (var c in source.ComponentList)
            {
                if (c is Transform) continue;
                var copy = clone.AddComponentSilently(c.GetType());
                CopyFields(c, copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.ChildList)
            {
                var childClone = CloneHierarchy(child.gameObject, map);
                childClone.transform.SetParentSilently(clone.transform, false);
            }
            return clone;
        }

        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> FieldsOf(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var list)) return list;
                list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    if (t.Assembly == typeof(Object).Assembly && (t == typeof(MonoBehaviour) || t == typeof(Behaviour))) continue;
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                s_Fields[type] = list;
                return list;
            }
        }

        static void CopyFields(Component from, Component to)
        {
            foreach (var f in FieldsOf(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from)));
            if (from is Behaviour b) ((Behaviour)to).SetEnabledSilently(b.enabled);
        }

        // Lists, arrays and dictionaries are copied (serialized data is per instance); other values are shared.
        static object CopyValue(object value)
        {
            if (value is Array arr) return arr.Clone();
            if (value == null || !value.GetType().IsGenericType) return value;
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var e in list) copy.Add(e);
                return copy;
            }
            if (value is IDictionary dict && value.GetType().GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry e in dict) copy[e.Key] = e.Value;
                return copy;
            }
            return value;
        }

        internal static void RemapReferences(Dictionary<Object, Object> map)
        {
            foreach (var pair in map)
            {
                if (!(pair.Value is Component comp) || comp is Transform) continue;
                foreach (var f in FieldsOf(comp.GetType()))
                {
                    var value = f.GetValue(comp);
                    if (value is Object o)
                    {
                        if (map.TryGetValue(o, out var mapped)) f.SetValue(comp, mapped);
                    }
                    else if (value is IList list && !list.IsReadOnly)
                    {
                        for (int i = 0; i < list.Count; i++)
                            if (list[i] is Object e && map.TryGetValue(e, out var m)) list[i] = m;
                    }
                }
            }
        }
    }
}
