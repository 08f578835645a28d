// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent with runtime and "inspector" listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Keeps two lists: the persistent calls (set up "in the inspector"; here the host adds them with
    // AddPersistentListener) and the runtime listeners (AddListener). Invoke calls the persistent ones first.
    // RemoveListener/RemoveAllListeners touch only the runtime listeners, as in Unity.
    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> m_PersistentCalls = new List<Delegate>();
        readonly List<Delegate> m_Calls = new List<Delegate>();

        public int GetPersistentEventCount() => m_PersistentCalls.Count;

        public void RemoveAllListeners() => m_Calls.Clear();

        protected void AddCall(Delegate call)
        {
            if (call != null) m_Calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            m_Calls.RemoveAll(d => d.Equals(call));
        }

        protected void AddPersistentCall(Delegate call)
        {
            if (call != null) m_PersistentCalls.Add(call);
        }

        // Snapshot, so listeners may add or remove listeners while the event runs.
        protected List<Delegate> CallsToInvoke()
        {
            var list = new List<Delegate>(m_PersistentCalls.Count + m_Calls.Count);
            list.AddRange(m_PersistentCalls);
            list.AddRange(m_Calls);
            return list;
        }

        // For Instantiate: a copy of the same event type with the persistent calls (serialized data) and no runtime listeners.
        internal UnityEventBase CloneWithPersistentCalls()
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.m_PersistentCalls.AddRange(m_PersistentCalls);
            return copy;
        }

        public override string ToString() => base.ToString() + " " + GetType().FullName;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        /// <summary>Host-facing: adds a call as if it were set up in the inspector (counted by GetPersistentEventCount).</summary>
        public void AddPersistentListener(UnityAction call) => AddPersistentCall(call);

        public void Invoke()
        {
            foreach (var d in CallsToInvoke()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        /// <summary>Host-facing: adds a call as if it were set up in the inspector (counted by GetPersistentEventCount).</summary>
        public void AddPersistentListener(UnityAction<T0> call) => AddPersistentCall(call);

        public void Invoke(T0 arg0)
        {
            foreach (var d in CallsToInvoke()) ((UnityAction<T0>)d)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (var d in CallsToInvoke()) ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }
}
