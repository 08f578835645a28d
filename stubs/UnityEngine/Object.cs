// Stand-in for UnityEngine.Object (Unity engine base object): names, ids, Instantiate, Destroy and Unity's "destroyed == null".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

// Unity's serialization rules are the [Serializable] / [NonSerialized] marks, read through the (obsolete-marked) reflection flags.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Object
    {
        static int s_NextInstanceId;

        int m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextInstanceId);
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

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);

        static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                // MemberwiseClone makes a shallow copy, so the copy shares the original's arrays,
                // lists and serializable class instances. Unity's Instantiate of a non-GameObject
                // object, such as a ScriptableObject, copies its serialized data into new
                // instances instead.
                var copy = (Object)original.MemberwiseClone();
                copy.m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextInstanceId);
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

        // ---- Destroy ----

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        internal virtual void OnDestroyInternal() { m_Destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.MoveToScene(SceneManagement.SceneManager.DontDestroyOnLoadScene);
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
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

    // Copies a GameObject hierarchy the way Instantiate does: same components; the serialized fields (public or
    // [SerializeField], of serializable types) copied by value as Unity serializes them, other fields left as the new
    // component's constructor made them; references into the copied hierarchy pointed at their copies. Components of
    // the stand-ins themselves copy all their fields (they stand for engine-serialized state).
    static class GameObjectCloner
    {
        const int MaxDepth = 10;

        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = GameObject.CreateForClone(source);
            map[source] = clone;
            map[source.transform] = clone.transform;
            source.transform.CopyLocalTo(clone.transform);
            foreach (var c in source.ComponentList)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = clone.AddComponentSilently(c.GetType());
                foreach (var f in FieldsOf(c.GetType()))
                    f.SetValue(copy, CopyValue(f.GetValue(c), 0));
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                map[c] = copy;
            }
            foreach (var child in source.transform.ChildList)
            {
                var childClone = CloneHierarchy(child.gameObject, map);
                childClone.transform.SetParentSilently(clone.transform, false);
            }
            return clone;
        }

        // A new component's serialized fields that its constructor left null get what Unity's serializer gives them:
        // "" for a string, an empty array or list, a new instance of a [Serializable] class (e.g. a UnityEvent).
        internal static void FillSerializedDefaults(Component c)
        {
            foreach (var f in FieldsOf(c.GetType()))
            {
                if (f.GetValue(c) != null || !IsSerialized(f)) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (!typeof(Object).IsAssignableFrom(t) && t.IsClass && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> FieldsOf(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var list)) return list;
                list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                {
                    if (t == typeof(MonoBehaviour) || t == typeof(Behaviour)) continue;
                    bool standIn = t.Assembly == typeof(Object).Assembly;
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (standIn || IsSerialized(f)) list.Add(f);
                }
                s_Fields[type] = list;
                return list;
            }
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }

        static bool IsSerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == typeof(Object).Assembly) return t.IsSerializable || t.IsValueType;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsGenericTypeDefinition || t.IsAbstract || t.IsInterface) return false;
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."))) return false;
            return t.IsSerializable;
        }

        static bool IsFreshCopy(object value) =>
            value is Array || (value is IList && value.GetType().IsGenericType) || (value != null && !(value is Object) && !(value is string) && !value.GetType().IsValueType && value.GetType().IsSerializable);

        static object CopyValue(object value, int depth)
        {
            if (value == null || value is Object || value is string || value.GetType().IsValueType || depth > MaxDepth) return value;
            if (value is Events.UnityEventBase ev) return ev.CloneWithPersistentCalls();
            if (value is Array arr)
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), depth + 1), i);
                return copy;
            }
            var type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var e in list) copy.Add(CopyValue(e, depth + 1));
                return copy;
            }
            if (value is IDictionary dict && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) copy[e.Key] = e.Value;
                return copy;
            }
            if (type.IsSerializable && !(value is Delegate))
            {
                var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                foreach (var f in FieldsOf(type))
                    f.SetValue(copy, CopyValue(f.GetValue(value), depth + 1));
                return copy;
            }
            return value;
        }

        internal static void RemapReferences(Dictionary<Object, Object> map)
        {
            foreach (var pair in map)
                if (pair.Value is Component comp && !(comp is Transform))
                    RemapFields(comp, map, 0);
        }

        static void RemapFields(object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in FieldsOf(target.GetType()))
            {
                var value = f.GetValue(target);
                if (value is Object o)
                {
                    if (map.TryGetValue(o, out var mapped)) f.SetValue(target, mapped);
                }
                else if (IsFreshCopy(value) && depth < MaxDepth)
                {
                    Remap(value, map, depth + 1);
                }
            }
        }

        static void Remap(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value is IList list)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] is Object e) { if (map.TryGetValue(e, out var m)) list[i] = m; }
                    // A persistent call (UnityEvent) on an object of the copied hierarchy calls its copy, as in Unity.
                    else if (list[i] is Delegate d && d.Target is Object dt && map.TryGetValue(dt, out var dm)) list[i] = Delegate.CreateDelegate(d.GetType(), dm, d.Method);
                    else if (IsFreshCopy(list[i]) && depth < MaxDepth) Remap(list[i], map, depth + 1);
                }
                return;
            }
            RemapFields(value, map, depth);
        }
    }
}
