/*
 * Loads a JSON TextAsset from Resources into a T, falling back to a new T and returning false when
 * the asset is missing or the JSON yields null; malformed JSON throws from Json.NET to the caller.
 */
using UnityEngine;
using JsonDotNet = Newtonsoft.Json;

namespace Partner
{
    public static class ConstantsUtil 
    {
        public static bool TryLoad<T>(string resourcePath, out T data) where T : class, new()
        {
            TextAsset asset = Resources.Load<TextAsset>(resourcePath);
            if (asset == null)
            {
                Debug.LogError("Constants: Failed to load constants list at resource path: " + resourcePath);
                data = new T();
                return false;
            }

            data = JsonDotNet.JsonConvert.DeserializeObject<T>(asset.text);
            var success = data != null;
            if (!success)
            {
            	data = new T();
            }

            return success;
        }
    }
}
