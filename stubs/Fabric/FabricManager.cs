// Stand-in for Fabric.FabricManager (Fabric audio middleware): the root of the audio components; volumes are kept as data.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public class FabricManager : MonoBehaviour
    {
        static FabricManager s_Instance;

        readonly Dictionary<string, Component> _components = new Dictionary<string, Component>();

        /// <summary>The manager, created on first use together with the EventManager.</summary>
        public static FabricManager Instance
        {
            get
            {
                EnsureCreated();
                return s_Instance;
            }
        }

        internal static void EnsureCreated()
        {
            if (s_Instance == null)
            {
                var go = new GameObject("FabricManager");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<FabricManager>();
            }
            if (!EventManager.IsInitialised())
                EventManager.SetInstance(s_Instance.gameObject.AddComponent<EventManager>());
        }

        void Awake()
        {
            if (s_Instance == null)
                s_Instance = this;
        }

        /// <summary>The audio component (group) with this name; made on first request, at volume 1.</summary>
        public Component GetComponentByName(string name)
        {
            Component component;
            if (_components.TryGetValue(name, out component) && component != null)
                return component;
            var go = new GameObject(name);
            go.transform.SetParent(transform, false);
            component = go.AddComponent<Component>();
            _components[name] = component;
            return component;
        }

        /// <summary>Stops every playing event (the fade time is not played out).</summary>
        public void Stop(float fadeOut = 0f)
        {
            Debug.Log("Fabric: stop all (fade " + fadeOut + " s)");
            EventManager.Instance.StopAll();
        }
    }
}
