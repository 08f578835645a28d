/*
 * Stores objects as JSON through Json.NET in three places: PlayerPrefs entries, text files under
 * the Resources folder of Application.dataPath, and files under the persistent data path. Each
 * location is addressed by a name and a dotted group, which GetPrefixedPrefName, GetStoragePath
 * and GetPersistentPath turn into a key or path. The public methods switch on StorageLocationType
 * to pick a location. Serialization writes the JSON to its destination and still returns it.
 * Deserialization reads text through GetTextSource and yields default or null when nothing is
 * found.
 */
using System;
using System.IO;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using UnityEngine;


namespace PRIBEVAN.Storage
{
    public class JsonDotNetDataSerializer : IDataSerializer
    {
        /// <summary>
        /// Fixed to indented output, so every instance writes multi-line JSON.
        /// </summary>
        private readonly Formatting _formatting = Formatting.Indented;

        /// <summary>
        /// Absolute folder used only for writing Resource files. Loading goes through
        /// Resources.Load with a relative path instead.
        /// </summary>
        private string _resourceFolderFileDestination;

        /// <summary>
        /// Built once on first use of DefaultSettings. It is shared by every instance and by
        /// NameAliases and TypeAlias, so changing it affects all of them.
        /// </summary>
        private static JsonSerializerSettings _sDefaultSettings;
        private JsonSerializerSettings _settings;


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="format">Serialisation format.</param>
        public JsonDotNetDataSerializer(StorageFormat format)
        {
            // Stores a reference to the shared settings object, not a copy.
            _settings = DefaultSettings;

            // For example, a dataPath of /Proj/Assets gives /Proj/Assets/Resources/.
            _resourceFolderFileDestination = Application.dataPath + "/Resources/";
        }

        
        /// <summary>
        /// Default settings used to serialize and deserialize data.
        /// </summary>
        public static JsonSerializerSettings DefaultSettings
        {
            get
            {
                if (_sDefaultSettings != null)
                    return _sDefaultSettings;

                _sDefaultSettings = new JsonSerializerSettings();
                // Writes a $type entry only when an object's runtime type differs from its
                // declared type, so polymorphic members can be read back as their real class.
                _sDefaultSettings.TypeNameHandling = TypeNameHandling.Auto;
                // Null members are left out of the output. On reading, null JSON values leave the
                // member as constructed.
                _sDefaultSettings.NullValueHandling = NullValueHandling.Ignore;
                // Default values are written too, so a member set to its type default is not
                // replaced on load by whatever the constructor set.
                _sDefaultSettings.DefaultValueHandling = DefaultValueHandling.Include;
                // JSON members with no matching C# member are skipped instead of raising an error.
                _sDefaultSettings.MissingMemberHandling = MissingMemberHandling.Ignore;
                // support private Types
                _sDefaultSettings.ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor;

                // Enums are written and read as their member names rather than numbers.
                _sDefaultSettings.Converters.Add(new StringEnumConverter());

                return _sDefaultSettings;
            }
        }

        /// <summary>
        /// Example for name Hero and group Game.Rules: PlayerPref gives Game.Rules.Hero, Resource
        /// gives Game/Rules/Hero, and PersistentPath gives persistentDataPath/Game/Rules/Hero.json.
        /// Unsupported values log and return an empty string.
        /// </summary>
        public string GetPath(string name, string group, StorageLocationType destination)
        {
            switch (destination)
            {
                case StorageLocationType.PlayerPref:
                {
                    return GetPrefixedPrefName(name, group);
                }

                case StorageLocationType.Resource:
                {
                    return GetStoragePath(PathType.Assetpath, name, group);
                }

                case StorageLocationType.PersistentPath:
                {
                    return GetPersistentPath(name, group);
                }
            }
            Log.Error("STORAGE", "Serialisation destination is not supported: " + destination);
            return string.Empty;
        }

        /// <summary>
        /// Each location is probed differently: a PlayerPrefs key lookup, an actual Resources.Load
        /// of the asset, or a file check on disk. Unsupported locations log and report false.
        /// </summary>
        public bool Exists(string name, string group, StorageLocationType destination, bool addDefaultData = true)
        {
            bool exists = false;
            switch (destination)
            {
                case StorageLocationType.PlayerPref:
                {
                    var prefixed = GetPrefixedPrefName(name, group);
                    exists = AppSettings.HasPlayerKey(prefixed);
                }
                break;

                case StorageLocationType.Resource:
                {
                    string path = GetStoragePath(PathType.Assetpath, name, group);
                    exists = Resources.Load(path) != null;
                }
                break;

                case StorageLocationType.PersistentPath:
                {
                    string path = GetPersistentPath(name, group);
                    exists = File.Exists(path);
                }
                break;
                default:
                    Log.Error("STORAGE", "Serialisation destination is not supported: " + destination);
                    break;
            }

            if (exists)
                return true;

            return exists;
        }

        public object Serialize(object obj)
        {
            string json = JsonConvert.SerializeObject(obj, _formatting, _settings);
            return json;
        }

        public object Serialize(object obj, string name, string group, StorageLocationType destination)
        {
            return SerializeInternal(obj, name, group, destination);
        }

        public TData Deserialize<TData>(object obj)
        {
            // The object must be a JSON string; any other type fails the cast with
            // InvalidCastException.
            return JsonConvert.DeserializeObject<TData>((string)obj, _settings);
        }

        public object Deserialize(object obj, Type type)
        {
            return JsonConvert.DeserializeObject((string)obj, type, _settings);
        }

        public object Deserialize(Type type, string name, string prefix, StorageLocationType source)
        {
            return DeserialiseInternal(type, name, prefix, source);
        }

        public TData Deserialize<TData>(string name, string prefix, StorageLocationType source)
        {
            return DeserialiseInternal<TData>(name, prefix, source);
        }

        /// <summary>
        /// The JSON is returned whatever happens when writing it. Save failures are only logged, so
        /// the return value does not show whether the data reached its destination.
        /// </summary>
        public string SerializeInternal(object obj, string name, string group, StorageLocationType destination)
        {
            string json = JsonConvert.SerializeObject(obj, _formatting, _settings);

            switch (destination)
            {
                case StorageLocationType.PlayerPref:
                {
                    string prefixedName = GetPrefixedPrefName(name, group);
                    AppSettings.SetPlayerPref(prefixedName, json);
                }
                break;

                case StorageLocationType.Resource:
                {
                    SaveResource(json, name, group);
                }
                break;

                case StorageLocationType.PersistentPath:
                {
                    SavePersistentPath(json, name, group);
                }
                break;

                default:
                    Log.Error("STORAGE", "Serialisation destination is not supported: " + destination);
                break;
            }

            return json;
        }

        /// <summary>
        /// Deserialise data from wherever it is stored.
        /// </summary>
        /// <typeparam name="TData"> Type of the deserialized data.</typeparam>
        /// <param name="name"> Name of the data, used as a uid from the location described in 'group.'</param>
        /// <param name="group"> Group, should be set as the namespace.</param>
        /// <param name="source"> The source of the data.</param>
        private TData DeserialiseInternal<TData>(string name, string group, StorageLocationType source)
        {
            // Both deserialize paths read text through GetTextSource, so location handling lives
            // in one place.
            string json = GetTextSource(name, group, source);

            // A missing entry returns default(TData), which is null for reference types and zero
            // or false for value types.
            if (!string.IsNullOrEmpty(json))
            {
                TData data = JsonConvert.DeserializeObject<TData>(json, _settings);
                return data;
            }

            return default(TData);
        }

        private object DeserialiseInternal(Type type, string name, string group, StorageLocationType source)
        {
            string json = GetTextSource(name, group, source);

            if (!string.IsNullOrEmpty(json))
            {
                object data = JsonConvert.DeserializeObject(json, type, _settings);
                return data;
            }

            return null;
        }

        /// <summary>
        /// A missing entry yields an empty or null string.
        /// </summary>
        private string GetTextSource(string name, string group, StorageLocationType source)
        {
            string json = string.Empty;

            switch (source)
            {
                case StorageLocationType.PlayerPref:
                {
                    var prefixed = GetPrefixedPrefName(name, group);
                    // A null default makes a missing PlayerPrefs key come back as null, which the
                    // callers treat like an empty string.
                    json = AppSettings.GetPlayerPref(prefixed, (string)null);
                }
                break;

                case StorageLocationType.Resource:
                {
                    TextAsset asset;
                    // Passes errorOnMissing, so a missing resource is logged before json stays
                    // empty.
                    if (TryGetJsonResource(name, group, out asset, true))
                    {
                        json = asset.text;
                    }
                }
                break;

                case StorageLocationType.PersistentPath:
                {
                    string path = GetPersistentPath(name, group);
                    if (File.Exists(path))
                    {
                        json = File.ReadAllText(path);
                    }
                }
                break;

                default:
                    Log.Error("STORAGE", "Derialisation from source is not supported: " + source);
                break;
            }
            return json;
        }
               
        /// <summary>
        /// Loads by the relative asset path, for example Game/Rules/Hero, which Resources.Load
        /// resolves without the .json extension.
        /// </summary>
        private bool TryGetJsonResource(string name, string group, out TextAsset asset, bool errorOnMissing = false)
        {
            string resourcePath = GetStoragePath(PathType.Assetpath, name, group);
            asset = Resources.Load(resourcePath, typeof(TextAsset)) as TextAsset;
            if( null == asset && errorOnMissing)
            {
                Log.Error("STORAGE", "Failed to load at resource path: " + resourcePath);
                asset = null;

                return false;
            }

            // Unity's implicit bool conversion turns a loaded asset into true and a missing one
            // into false. When errorOnMissing is false, a missing asset is not logged.
            return asset;
        }
        /// <summary>
        /// Writes into the Resources folder under Application.dataPath, creating missing folders
        /// first. Returns false and logs when json is empty or any IO step throws.
        /// </summary>
        private bool SaveResource(string json, string name, string group)
        {            
            string filePath = GetStoragePath(PathType.Filepath, name, group);
            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    // To make sure that the folders exist
                    var dir = Path.GetDirectoryName(filePath);
                    Directory.CreateDirectory(dir);

                    File.WriteAllText(filePath, json);
                }
                else
                {
                    Log.Error("STORAGE", "Cancelled save json of resource because the json was empty: " + group + ":" + name);
                    return false;
                }
            }
            catch (Exception e)
            {
                Log.Error("STORAGE", "Failed to save json resource at path: " + filePath + ". Caught Exception: " + e.Message + "\n\n" + e.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same checks and folder creation as SaveResource, but the target is the persistent path
        /// for name and group.
        /// </summary>
        private bool SavePersistentPath(string json, string name, string group)
        {
            string filePath = GetPersistentPath(name, group);

            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    // To make sure that the folders exist
                    var dir = Path.GetDirectoryName(filePath);
                    Directory.CreateDirectory(dir);

                    File.WriteAllText(filePath, json);
                }
                else
                {
                    Log.Error("STORAGE", "Cancelled save json of resource because the json was empty: " + group + ":" + name);
                    return false;
                }
            }
            catch (Exception e)
            {
                Log.Error("STORAGE", "Failed to save json resource at path: " + filePath + ". Caught Exception: " + e.Message + "\n\n" + e.StackTrace);
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Joins with a dot: group Game.Rules and name Hero give Game.Rules.Hero.
        /// </summary>
        private string GetPrefixedPrefName(string name, string group)
        {
            var result = new StringBuilder(group);
            result.Append(".");
            result.Append(name);
            return result.ToString();
        }

        private enum PathType
        {
            Filepath,
            Assetpath
        }

        /// <summary>
        /// Dots in the group become folder separators. Example with group Game.Rules and name Hero:
        /// Assetpath gives Game/Rules/Hero, while Filepath gives the Resources folder plus
        /// Game/Rules/Hero.json. A null group throws at the Replace call.
        /// </summary>
        private string GetStoragePath(PathType pathType, string name, string group)
        {
            var path = new StringBuilder();

            if(pathType == PathType.Filepath)
            {
                path.Append(_resourceFolderFileDestination);
            }

            group = group.Replace(".", "/");
            path.Append(group);
            path.Append("/");
            path.Append(name);
            if (PathType.Filepath == pathType)
            {
                path.Append(".json");
            }

            return path.ToString();
        }

        /// <summary>
        /// Every branch except the web player uses Application.persistentDataPath. The web player
        /// uses the folder part of the page URL, with backslashes turned into forward slashes.
        /// </summary>
        private static string GetPersistentPath(string name, string group)
        {
            string dataLocation = null;
            if (Application.isEditor)
            {
                dataLocation = Application.persistentDataPath;
            }
            else if (Application.isWebPlayer)
            {
                dataLocation = Path.GetDirectoryName(Application.absoluteURL).Replace("\\", "/");
            }
            else if (Application.isMobilePlatform || Application.isConsolePlatform)
            {
                dataLocation = Application.persistentDataPath;
            }
            else // For standalone player.
            {
                dataLocation = Application.persistentDataPath;
            }

            // Replace dots with slashes, then combine them. 
            group = group.Replace(".", "/");
            // Path.Combine uses the platform separator for these joins, so on Windows the result
            // can mix / and \.
            dataLocation = Path.Combine(dataLocation, group);
            dataLocation = Path.Combine(dataLocation, name + ".json");

            return dataLocation;
        }
    }
}
