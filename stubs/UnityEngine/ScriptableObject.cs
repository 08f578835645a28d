// Stand-in for UnityEngine.ScriptableObject (Unity engine data asset base): CreateInstance calls Awake/OnEnable, Destroy calls OnDisable/OnDestroy.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal bool m_Enabled;

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Register(so);
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        // Registers the asset as live and sends Awake and OnEnable, as Unity does when an asset is created or loaded.
        internal static void Register(ScriptableObject so)
        {
            Engine.RegisterScriptableObject(so);
            Lifecycle.Call(so, "Awake");
            if (so.m_Destroyed) return;
            so.m_Enabled = true;
            Lifecycle.Call(so, "OnEnable");
        }

        internal override void OnDestroyInternal()
        {
            if (m_Enabled)
            {
                m_Enabled = false;
                Lifecycle.Call(this, "OnDisable");
            }
            Lifecycle.Call(this, "OnDestroy");
            base.OnDestroyInternal();
        }
    }
}
