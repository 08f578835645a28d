using System;
using System.Collections.Generic;
using UnityEngine;

namespace Audio
{
    public static class AudioExtensions {
        /// <summary>
        /// Determine if two dictionaries are equal by deep comparison. Dictionaries are considered
        /// equal if and only if they have the same count and each key's value is considered
        /// equivalent according to the EqualityComparer for the dictionary value's type.
        /// This is useful instead of reference equality when you need to verify that dictionary
        /// content remains unchanged. Note that since dictionary keys must be unique, there is
        /// no need to recurse into the keys.
        /// </summary>
        /// <typeparam name="TKey">Type of dictionary keys</typeparam>
        /// <typeparam name="TValue">Type of dictionary values</typeparam>
        /// <param name="dict1">First dictionary to compare</param>
        /// <param name="dict2">Second dictionary to compare</param>
        /// <returns>true if both dictionaries are equivalent to each other by deep comparison, otherwise false.</returns>
        public static bool EqualsDeep<TKey, TValue>(this Dictionary<TKey, TValue> dict1, Dictionary<TKey, TValue> dict2)
        {
            if (ReferenceEquals(dict1, dict2)) return true;
            if (dict1 == null || dict2 == null) return false;
            if (dict1.Count != dict2.Count) return false; // same number of entries

            var defaultValueComparer = EqualityComparer<TValue>.Default;
            foreach (var kvp in dict1)
            {
                TValue value2;
                if (!dict2.TryGetValue(kvp.Key, out value2)) return false; // dict2 is missing the key
                if (!defaultValueComparer.Equals(kvp.Value, value2)) return false; // different values for the same key
            }
            return true; // everything matched so the dictionaries are equal
        }
        public static bool EqualsDeep<TValue>(this List<TValue> list1, List<TValue> list2)
        {
            if (ReferenceEquals(list1, list2)) return true;
            if (list1 == null || list2 == null) return false;
            if (list1.Count != list2.Count) return false; // same number of entries

            var defaultValueComparer = EqualityComparer<TValue>.Default;
            for(int i = 0; i < list1.Count; ++i)
            {
                // Uses the element's own Equals, so null elements throw. defaultValueComparer is
                // not used here.
                if (!list1[i].Equals(list2[i])) return false; // different values at the same index
            }
            return true; // everything matched so the lists are equal
        }

    }

    public class AudioManager : MonoBehaviour
    {
        /// <summary>
        /// Lazy, locked singleton. It reuses an AudioManager found in the scene, or creates a
        /// hidden one that persists across scene loads. After quitting it returns null, so callers
        /// must handle that.
        /// </summary>
        public static AudioManager Instance
        {
            get
            {
                lock(_lock)
                {
                    if (_applicationIsQuitting)
                    {
                        Debug.LogWarning(
                            "[Singleton] Instance ("+ typeof(AudioManager) +
                            ") was already destroyed on application quit, returning null." );
                        return null;
                    }

                    if ( _instance != null )
                        return _instance;

                    _instance = FindObjectOfType( typeof (AudioManager) ) as AudioManager;
                    if ( _instance == null )
                    {
                        GameObject obj = new GameObject();
                        obj.name = typeof(AudioManager).ToString();
                        AudioManager instance = obj.AddComponent<AudioManager>();
                        // DontSave keeps the created object out of saved scenes.
                        instance.gameObject.hideFlags = HideFlags.DontSave;
                        DontDestroyOnLoad( obj );
                        _instance = instance;
                        return instance;
                    }
                    return _instance;
                }
            }
        }

        private static IAudioController _controller;
        private static List<Type> _audioControllers;

        /// <summary>
        /// Created once through reflection from the first type found that implements
        /// IAudioController. Which type comes first depends on assembly and type order, so adding
        /// another implementation can change the controller.
        /// </summary>
        public static IAudioController Controller
        {
            get
            {
                // if we've already created one, return it.
                if(_controller != null)
                {
                    return _controller;
                }

                if(_audioControllers == null)
                {
                    // The type list is cached, but a failed search also caches an empty list.
                    // Every later call then logs the error again.
                    _audioControllers = typeof(IAudioController).GetAllDerivedClasses();
                }
                if(_audioControllers.Count == 0)
                {
                    Debug.LogError("No audio controllers could be found in the project");
                    return null;
                }

                // instantiate the controller
                _controller = (IAudioController)Activator.CreateInstance(_audioControllers[0]);

                return _controller;
            }
        }
        public static T GetController<T>() where T : class, IAudioController
        {
            T controller = Controller as T;
            if (controller == null)
            {
                Debug.LogError("Audio controller was not " + typeof(T) + " it was " + (Controller == null ? "null" : Controller.GetType().Name));
            }

            return controller;
        }

        private static bool _applicationIsQuitting = false;
        private static object _lock = new object();

        private static AudioManager _instance;

        // Use this for initialization
        void Start()
        {
            var controller = Controller;
            Debug.Log("Audio is controller is: " + controller);
        }

        /// <summary>
        /// Shutdown and Destroy call each other. When _instance is this, the recursion stops only
        /// because Destroy clears _instance first.
        /// </summary>
        public void Shutdown()
        {
            var controller = _controller;
            _controller = null;
            if (controller != null)
            {
                controller.ShutdownAudio();
            }
            Destroy();
        }

        public virtual void Destroy()
        {
            if(_instance == this)
            {
                _instance = null;
                Shutdown();
                _controller = null;
            }
        }

        /// <summary>
        /// On app resume
        /// </summary>
        public void OnResumed()
        {
            if(_controller != null)
            {
                _controller.OnResumed();
            }
        }

        // On app pause
        public void OnPaused()
        {
            if(_controller != null)
            {
                _controller.OnPaused();
            }
        }

        /// <summary>
        /// When we quit, notify the current controller that we need to cleanup.
        /// </summary>
        public virtual void ApplicationQuit()
        {
            if(_instance == this)
            {
                Shutdown();
                _applicationIsQuitting = true;
                _instance = null;
                _controller = null;
            }
        }
    }
}
