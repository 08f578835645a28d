/*
 * Reads and writes audio event mappings as JSON. Reading goes through Unity's Resources.Load with
 * an extensionless path, and yields an empty string or an empty list when the path has an
 * extension, the asset is missing or the JSON cannot be read. Writing builds an absolute file path
 * under Application.dataPath/Modules/AudioModule/Resources, and is dropped from calls compiled
 * without UNITY_EDITOR. CreateMapping builds mapping structs, optionally filled through their
 * Update method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using JsonDotNet = Newtonsoft.Json;
using Shared;

namespace Audio
{
    public class AudioModule : Module
    {
        public const string AudioFolder = "Audio";
        public const string EmptyJsonContent = "{\n}";

        public static T CreateMapping<T>() where T : IAudioEventMapping, new()
        {
            return new T();
        }
        
        public static T CreateMapping<T>(string defaultName) where T : IAudioEventMapping, new()
        {
            T mapping = new T();
            mapping.Update(defaultName);
            return mapping;
        }

        // Retrieves a list of audio event mappings as a JSON encoded string
        public static void ReadEventMappings(string modulePath, out string text)
        {
            text = string.Empty;
            // Resources.Load paths take no file extension, so any dot is rejected and text stays
            // empty.
            if(modulePath.Contains("."))
            {
                Debug.LogError("Invalid audio mapping module path, contains extension: " + modulePath);
                return;
            }

            TextAsset mData = Resources.Load<TextAsset>(modulePath);
            // A missing asset and an empty file both leave text empty, which LoadEventMappings
            // treats as having no mappings.
            if(mData == null || string.IsNullOrEmpty(mData.text))
            {
                text = string.Empty;
                return;
            }
            string content = mData.text;
            text = content;
        }

        // Define the path based from the project starting with 'Modules/'
        public static string GetModuleProjectPath(string modulePath)
        {
            // For "Audio/AudioEventNames" this yields
            // "Modules/AudioModule/Resources/Audio/AudioEventNames".
            return Modules.RootFolder + "/" + typeof(AudioModule).Name + "/Resources/" + modulePath;
        }

        public static string GetModuleFilepath(string modulePath)
        {
            return GetModuleFilepath(modulePath, null);
        }
        public static string GetModuleFilepath(string modulePath, string extension)
        {
            // Both "json" and ".json" become ".json"; a null or empty extension adds nothing,
            // since concatenating null adds no text.
            if(! string.IsNullOrEmpty(extension) && ! extension.StartsWith("."))
            {
                extension = "." + extension;
            }
            return Application.dataPath + "/" + GetModuleProjectPath(modulePath) + extension;
        }

        /// <summary>
        /// The compiler removes calls to this method wherever UNITY_EDITOR is not defined, so
        /// player builds never write the file.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void WriteEventMappings<TMapping>(string modulePath, List<TMapping> map) where TMapping : struct, IAudioEventMapping
        {
            string filepath = GetModuleFilepath(modulePath, "json");
            try
            {
                if(!File.Exists(filepath))
                {
                    File.WriteAllText(filepath, EmptyJsonContent);
                }
                string json = JsonDotNet.JsonConvert.SerializeObject(map, JsonDotNet.Formatting.Indented);
                File.WriteAllText(filepath, json);
            }
            catch(Exception e)
            {
                // IO and serialization failures are logged, not thrown, so callers get no signal
                // that the write failed.
                Debug.LogError("AudioExporter: Failed to save audio events to filepath:" + filepath + ". Encountered: \n" + e);
            }
        }

        public static List<TMapping> LoadEventMappings<TMapping>(string resourcePath) where TMapping : struct, IAudioEventMapping
        {
            string text;
            ReadEventMappings(resourcePath, out text);
            if(string.IsNullOrEmpty(text))
            {
                return new List<TMapping>();
            }
            try
            {
                // The placeholder "{\n}" is a JSON object, not an array, so deserializing it as a
                // list throws; the exception is caught below and an empty list is returned.
                return JsonDotNet.JsonConvert.DeserializeObject<List<TMapping>>(text);
            }
            catch(Exception e)
            {
                Debug.LogError("AudioExporter: Failed to deserialize audio events from:" + resourcePath + ". Encountered: \n" + e);
                return new List<TMapping>();
            }
        }
    }
}
