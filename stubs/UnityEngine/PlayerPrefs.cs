// Stand-in for UnityEngine.PlayerPrefs (Unity engine): int/float/string values kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_LoadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                var path = FilePath;
                if (s_Values != null && s_LoadedFrom == path) return s_Values;
                s_Values = new Dictionary<string, object>();
                s_LoadedFrom = path;
                if (File.Exists(path))
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(path));
                    foreach (var p in doc.RootElement.EnumerateObject())
                    {
                        var type = p.Value.GetProperty("type").GetString();
                        var v = p.Value.GetProperty("value");
                        s_Values[p.Name] = type == "int" ? v.GetInt32() : type == "float" ? (object)v.GetSingle() : v.GetString();
                    }
                }
                return s_Values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every set writes the whole file at once. Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            var entries = new Dictionary<string, object>();
            foreach (var p in Values)
                entries[p.Key] = new Dictionary<string, object> { ["type"] = p.Value is int ? "int" : p.Value is float ? "float" : "string", ["value"] = p.Value };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(entries, new JsonSerializerOptions { WriteIndented = true }));
        }

        internal static void ResetState()
        {
            s_Values = null;
            s_LoadedFrom = null;
        }
    }
}
