/*
 * Reads JSON text assets from Unity Resources with Newtonsoft.Json. Utils.TryLoadResource
 * deserializes into any class type and falls back to a new instance. ConstantsLoader<T> is a
 * lazily created singleton per type, whose constructor loads a string list from the resource named
 * after the concrete class.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Partner
{
    public static class Utils
    {
        public static bool TryLoadResource<T>(string resourcePath, out T data) where T : class, new()
        {
            TextAsset resource = Resources.Load<TextAsset>(resourcePath);
            // A null here means no text asset exists at that path under a Resources folder. The
            // caller gets a fresh T and false.
            if (resource == null)
            {
                if (Application.isEditor)
                    Debug.LogError($"Constants: Failed to load constants list at resource path: {resourcePath} creating a new one...");
                else
                    Debug.LogError($"Constants: Failed to load constants list at resource path: {resourcePath}");
                data = new T();
                return false;
            }
            // Malformed JSON throws from JsonConvert and is not caught. A JSON null gives null,
            // which is replaced with new T() and reported as false.
            data = JsonConvert.DeserializeObject<T>(resource.text);
            bool success = data != null;
            if (!success)
                data = new T();
            return success;
        }
    }

    /// <summary>
    /// Loads the constants list named after the derived class from a Json resource
    /// </summary>
    public abstract class ConstantsLoader<T> where T : ConstantsLoader<T>, new()
    {
        List<string> _values;
        string _resourcePath;
        #region Singleton instance
        private static T _instance = null;

        public ConstantsLoader()
        {
            // GetType() returns the concrete subclass, so Labels reads "Labels" and Prompts reads
            // "Prompts".
            _resourcePath = GetType().Name;
            TextAsset resource = Resources.Load<TextAsset>(_resourcePath);
            if (resource == null)
            {
                Debug.LogError("No text resource at: " + _resourcePath);
                // Returning here leaves _values null, so Values yields null for a missing
                // resource. A JSON null instead becomes an empty list.
                return;
            }

            // Deserialize json file as list strings
            _values = JsonConvert.DeserializeObject<List<string>>(resource.text);
            if (_values == null)
            {
                Debug.LogError("Found no: " + _resourcePath);
                _values = new List<string>();
            }
        }
        #endregion

        /// <summary>
        /// Both static properties go through Instance, so the first access to either one triggers
        /// loading.
        /// </summary>
        public static IEnumerable<string> Values => Instance._values;

        public static string ResourcePath => Instance._resourcePath;
        #region Singleton instance

        /// <summary>
        /// Get class Instance
        /// </summary>
        public static T Instance
        {
            get
            {
                if ( _instance != null ) {
                    return _instance;
                }

                // Built once on first access and then reused. The static field is separate for
                // each closed type T.
                _instance = new T();

                return _instance;
            }
        }

        #endregion

    }
}
