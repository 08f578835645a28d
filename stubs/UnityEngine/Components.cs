// Stand-in for assorted UnityEngine components (Unity engine) as data: Light, ParticleSystem (counts emitted particles,
// no simulation), AudioSource, GUITexture.
using System;

namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public sealed class ParticleSystem : Component
    {
        public struct Burst
        {
            public short minCount { get; set; }
            public short maxCount { get; set; }
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public bool applyShapeToPosition { get; set; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
            public int burstCount => m_System.m_Bursts.Length;
            public int GetBursts(Burst[] bursts)
            {
                int n = Math.Min(bursts.Length, m_System.m_Bursts.Length);
                Array.Copy(m_System.m_Bursts, bursts, n);
                return n;
            }
        }

        Burst[] m_Bursts = new Burst[0];

        public EmissionModule emission => new EmissionModule(this);

        /// <summary>Particles emitted (nothing simulates their lifetime here).</summary>
        public int particleCount { get; private set; }
        public bool isPlaying { get; private set; }

        public void Emit(EmitParams emitParams, int count) => particleCount += Math.Max(0, count);
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public sealed class AudioSource : Behaviour
    {
    }

    [Obsolete("GUITexture has been removed. Use UI.Image instead.")]
    public sealed class GUITexture : Behaviour
    {
        public Rect pixelInset { get; set; }
        /// <summary>
        /// The camera argument is ignored; only pixelInset decides the hit.
        /// </summary>
        public bool HitTest(Vector3 screenPosition, Camera camera) => pixelInset.Contains(screenPosition);
    }
}
