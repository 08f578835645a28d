/*
 * Fabric version of the exporter: Data reads and writes a Unity-serialized list of
 * FabricAudioEventMapping. OriginalEventList exposes Fabric's own event list, or an empty array
 * when no EventManager exists.
 */
using System.Collections.Generic;
using Audio;
using UnityEngine;

namespace Fabric
{
    public class FabricAudioExporter : AudioExporter<FabricAudioEventMapping>
    {
        [SerializeField]
        List<FabricAudioEventMapping> _eventMap;

        public override List<FabricAudioEventMapping> Data
        {
            get { return _eventMap; } protected set { _eventMap = value; } }
        public override string[] OriginalEventList
        {
            get
            {
                if(EventManager.Instance == null)
                {
                    return new string[0];
                }
                else
                {
                    return EventManager.Instance._eventList.ToArray();
                }
            }
        }
    }
}
