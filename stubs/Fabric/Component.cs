// Stand-in for Fabric.Component (Fabric audio middleware): an audio component or group; its volume is kept as data.
using UnityEngine;

namespace Fabric
{
    public class Component : MonoBehaviour
    {
        public float Volume { get; set; } = 1f;
    }
}
