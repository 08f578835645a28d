// Stand-in for Fabric.EventManager (Fabric audio middleware): audio is a device, so events posted are logged and tracked (active set); nothing is played.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public enum EventAction
    {
        PlaySound,
        PauseEvent,
        FadeOut,
        StopFadingOut
    }

    public class EventManager : MonoBehaviour
    {
        public class ActiveEvent
        {
            public string _eventName;
            public GameObject _parentGameObject;
            public bool _fadingOut;
        }

        static EventManager s_Instance;

        /// <summary>Events currently playing (played and not yet paused/stopped).</summary>
        public List<ActiveEvent> _activeEvents = new List<ActiveEvent>();

        /// <summary>Names of the events Fabric knows (the stand-in learns them as they are posted).</summary>
        public List<string> _eventList = new List<string>();

        /// <summary>The manager, created on first use (Fabric's manager object lives in the first scene).</summary>
        public static EventManager Instance
        {
            get
            {
                FabricManager.EnsureCreated();
                return s_Instance;
            }
        }

        internal static void SetInstance(EventManager manager)
        {
            s_Instance = manager;
        }

        public static bool IsInitialised()
        {
            return s_Instance != null;
        }

        void Awake()
        {
            if (s_Instance == null)
                s_Instance = this;
        }

        public bool PostEvent(string eventName)
        {
            return PostEvent(eventName, EventAction.PlaySound, null);
        }

        public bool PostEvent(string eventName, EventAction action)
        {
            return PostEvent(eventName, action, null);
        }

        public bool PostEvent(string eventName, GameObject parentGameObject)
        {
            return PostEvent(eventName, EventAction.PlaySound, parentGameObject);
        }

        bool PostEvent(string eventName, EventAction action, GameObject parentGameObject)
        {
            if (string.IsNullOrEmpty(eventName))
                return false;
            if (!_eventList.Contains(eventName))
                _eventList.Add(eventName);
            // Posting here only logs and updates the lists, so no sound plays for any action,
            // whereas the real EventManager plays, pauses and fades the event's audio.
            Debug.Log("Fabric: " + action + " " + eventName);

            var active = _activeEvents.Find(e => e._eventName == eventName);
            switch (action)
            {
                case EventAction.PlaySound:
                    if (active == null)
                        _activeEvents.Add(new ActiveEvent { _eventName = eventName, _parentGameObject = parentGameObject });
                    else
                        active._fadingOut = false;
                    break;
                case EventAction.PauseEvent:
                    _activeEvents.RemoveAll(e => e._eventName == eventName);
                    break;
                case EventAction.FadeOut:
                    if (active != null) active._fadingOut = true;
                    break;
                case EventAction.StopFadingOut:
                    if (active != null) active._fadingOut = false;
                    break;
            }
            return true;
        }

        public bool IsEventActive(string eventName, GameObject parentGameObject)
        {
            return _activeEvents.Exists(e => e._eventName == eventName
                && (parentGameObject == null || e._parentGameObject == parentGameObject));
        }

        internal void StopAll() => _activeEvents.Clear();
    }
}
