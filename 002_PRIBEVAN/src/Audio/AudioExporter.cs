/*
 * Keeps a per-component list of audio event mappings and moves it to and from a JSON resource
 * whose path joins the Audio folder with the active controller's MappingFilename. Subclasses
 * supply the storage behind Data. Load, TryReadFromFile and StaticLoad all read through
 * AudioModule.LoadEventMappings, which yields an empty list when nothing usable is found.
 * WriteFile goes through AudioModule.WriteEventMappings, and RevertEventMap rebuilds Data from
 * deep copies sorted by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Audio
{
    [System.AttributeUsage(System.AttributeTargets.Field,  AllowMultiple = false)]
    public class AudioEventAttribute : PropertyAttribute
    {
        public AudioEventAttribute() {}
    }
    public abstract class AudioExporter<TMapping> : MonoBehaviour where TMapping : struct, IAudioEventMapping
    {
        public static string AudioEventNameModulePath
        {
            get
            {
                // With FabricAudioController active this gives "Audio/AudioEventNames", an
                // extensionless path relative to a Resources folder.
                return AudioModule.AudioFolder + "/" + AudioManager.Controller.MappingFilename;
            }
        }

        public abstract List<TMapping> Data { get; protected set; }
        public abstract string[] OriginalEventList { get; }

        public string[] GetAudioEventNames()
        {
            var data = Data;
            if(data == null || data.Count == 0)
            {
                Debug.Log("Audio mappings have not been loaded yet");
                return new string[0];
            }
            var currentEventNames = new List<string>();

            for(var i = 0; i < data.Count; i++)
            {
                currentEventNames.Add(data[i].Name);
            }
            return currentEventNames.ToArray();
        }

        public void RevertEventMap(List<TMapping> map)
        {
            // Data must already be non-null; it is emptied in place rather than replaced, so other
            // references to the same list see the new contents.
            Data.Clear();
            foreach(var mapping in map)
            {
                TMapping copy = AudioModule.CreateMapping<TMapping>();
                copy.DeepCopy(mapping);
                Data.Add(copy);
            }
            Data.Sort(delegate (TMapping mapping, TMapping mapping1)
            {
                return mapping.Name.CompareTo(mapping1.Name);
            });
        }

        public static List<TMapping> StaticLoad()
        {
            return AudioModule.LoadEventMappings<TMapping>(AudioEventNameModulePath);
        }

        public bool Load()
        {
            var imported = AudioModule.LoadEventMappings<TMapping>(AudioEventNameModulePath);
            // An empty read leaves the previous Data untouched and reports false.
            var success = imported.Count != 0;
            if (success)
            {
                Data = imported;
                return true;
            }
            return false;
        }

        public bool TryReadFromFile(out List<TMapping> map)
        {
            map = AudioModule.LoadEventMappings<TMapping>(AudioEventNameModulePath);
            var success = map.Count != 0;
            return success;
        }
        public void WriteFile(List<TMapping> map)
        {
            AudioModule.WriteEventMappings(AudioEventNameModulePath, map);
        }
    }
}
