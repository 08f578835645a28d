/*
 * Defines the serializable pair that links a readable event name to a Fabric event name, with JSON
 * keys "Name" and "AudioEvent" taken from the private fields. Update derives the readable name
 * from a raw Fabric event name. DeepCopy copies from any mapping, and Clear empties only the
 * event.
 */
using System;
using Audio;
using PRIBEVAN;
using PRIBEVAN.Storage;
using UnityEngine;
using Newtonsoft.Json;

namespace Fabric
{
    [System.AttributeUsage(System.AttributeTargets.Field,  AllowMultiple = true)]
    public class FabricAudioEventAttribute : PropertyAttribute
    {
        public FabricAudioEventAttribute() {}
    }
    [System.Serializable]
    public struct FabricAudioEventMapping : IAudioEventMapping, INamed
    {
        [JsonProperty("Name"), SerializeField] public string _name;
        public FabricAudioEventMapping(string name, string audioEvent)
        {
            this._name = name;
            this._audioEvent = audioEvent;
        }

        public override int GetHashCode()
        {
            return _name.GetHashCode() ^ _audioEvent.GetHashCode();
        }
        
        [JsonIgnore]
        public string Name { get { return _name; } set { _name = value; } }
        [JsonProperty("AudioEvent"), FabricAudioEvent, SerializeField] string _audioEvent;
        [JsonIgnore]
        public string AudioEvent { get { return _audioEvent; } private set { _audioEvent = value; } }

        public void DeepCopy(IAudioEventMapping mapping)
        {
            Name = mapping.Name;
            AudioEvent = mapping.AudioEvent;
        }
        
        public void Update(string defaultName)
        {
            if(defaultName.EndsWith("Music"))
            {
                // IndexOf finds the first occurrence: "BattleMusic" gives "Music/Battle", but
                // "MusicBoxMusic" gives "Music/" because "Music" is found at index 0.
                Name = "Music/" + defaultName.Substring(0, defaultName.IndexOf("Music"));
            }
            else if(defaultName.EndsWith("Ambience"))
            {
                Name = "Ambience/" + defaultName.Substring(0, defaultName.IndexOf("Ambience"));
            }
            //SFX are already prefixed
            else if(defaultName.StartsWith("SFX/"))
            {
                Name = defaultName;
            }
            else if(defaultName.EndsWith("SFX"))
            {
                // Example: "HitSFX" becomes "SFX/Hit", and a name matching no rule, such as "Hit",
                // also becomes "SFX/Hit".
                Name = "SFX/" + defaultName.Substring(0, defaultName.IndexOf("SFX"));
            }
            else
            {
                Name = "SFX/" + defaultName;
            }
            // The unchanged input is always kept as the Fabric event name.
            AudioEvent = defaultName;
        }

        public void Clear()
        {
            _audioEvent = null;
        }
    }
}
