// Stand-in for assorted UnityEngine components (Unity engine) as data: Light, ParticleSystem (counts emitted particles,
// no simulation), AudioSource, GUITexture.
using System;

namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    public sealed class ParticleSystem : Component
    {
        public struct Burst
        {
            public float time { get; set; }
            public short minCount { get; set; }
            public short maxCount { get; set; }
            public Burst(float time, short count) : this() { this.time = time; minCount = count; maxCount = count; }
            public Burst(float time, short minCount, short maxCount) : this() { this.time = time; this.minCount = minCount; this.maxCount = maxCount; }
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public bool applyShapeToPosition { get; set; }
            public Color32 startColor { get; set; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
            public bool enabled { get => m_System.m_EmissionEnabled; set => m_System.m_EmissionEnabled = value; }
            public int burstCount => m_System.m_Bursts.Length;
            public void SetBursts(Burst[] bursts) => m_System.m_Bursts = (Burst[])bursts.Clone();
            public int GetBursts(Burst[] bursts)
            {
                int n = Math.Min(bursts.Length, m_System.m_Bursts.Length);
                Array.Copy(m_System.m_Bursts, bursts, n);
                return n;
            }
        }

        bool m_EmissionEnabled = true;
        Burst[] m_Bursts = new Burst[0];
        bool m_Playing;

        public EmissionModule emission => new EmissionModule(this);

        /// <summary>Particles emitted and not yet cleared (nothing simulates their lifetime here).</summary>
        public int particleCount { get; private set; }
        public bool isPlaying => m_Playing;
        public bool isStopped => !m_Playing;

        public void Emit(int count) => particleCount += Math.Max(0, count);
        public void Emit(EmitParams emitParams, int count) => Emit(count);
        public void Play() => m_Playing = true;
        public void Play(bool withChildren) => m_Playing = true;
        public void Stop() => m_Playing = false;
        public void Stop(bool withChildren) => m_Playing = false;
        public void Clear() => particleCount = 0;
        public void Clear(bool withChildren) => particleCount = 0;
    }

    public sealed class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    [Obsolete("GUITexture has been removed. Use UI.Image instead.")]
    public sealed class GUITexture : Behaviour
    {
        public Rect pixelInset { get; set; }
        public Texture texture { get; set; }
        public Color color { get; set; } = Color.white;
        public bool HitTest(Vector3 screenPosition) => pixelInset.Contains(screenPosition);
        public bool HitTest(Vector3 screenPosition, Camera camera) => pixelInset.Contains(screenPosition);
    }
}
