// Stand-in for UnityEngine.AnimationCurve / Keyframe / Gradient (Unity engine): linear evaluation of the keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }

        /// <summary>
        /// Unlike Unity's Keyframe, this one has no in or out tangents, so a curve here carries no
        /// slope data.
        /// </summary>
        public Keyframe(float time, float value) : this() { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public AnimationCurve() : this(new Keyframe[0]) { }

        public Keyframe[] keys
        {
            get => (Keyframe[])m_Keys.Clone();
            set
            {
                m_Keys = (Keyframe[])(value ?? new Keyframe[0]).Clone();
                Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        // Linear between keys, clamped to the first and last key.
        public float Evaluate(float time)
        {
            // Unity shapes the span between keys with Hermite tangents and applies pre- and
            // post-wrap modes outside the key range; this stub has neither, so any curve whose
            // keys rely on tangents evaluates differently here.
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            for (int i = 1; i < m_Keys.Length; i++)
            {
                if (time > m_Keys[i].time) continue;
                var a = m_Keys[i - 1];
                var b = m_Keys[i];
                return b.time == a.time ? b.value : Mathf.LerpUnclamped(a.value, b.value, (time - a.time) / (b.time - a.time));
            }
            return m_Keys[m_Keys.Length - 1].value;
        }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])m_ColorKeys.Clone();
            set { m_ColorKeys = (GradientColorKey[])value.Clone(); Array.Sort(m_ColorKeys, (a, b) => a.time.CompareTo(b.time)); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])m_AlphaKeys.Clone();
            set { m_AlphaKeys = (GradientAlphaKey[])value.Clone(); Array.Sort(m_AlphaKeys, (a, b) => a.time.CompareTo(b.time)); }
        }

        // Blends the colour keys and the alpha keys linearly.
        public Color Evaluate(float time)
        {
            // Unity's Gradient also has a Fixed mode that steps from key to key; this stub always
            // blends.
            var c = Color.white;
            if (m_ColorKeys.Length > 0)
            {
                c = m_ColorKeys[m_ColorKeys.Length - 1].color;
                if (time <= m_ColorKeys[0].time) c = m_ColorKeys[0].color;
                else
                    for (int i = 1; i < m_ColorKeys.Length; i++)
                        if (time <= m_ColorKeys[i].time)
                        {
                            var a = m_ColorKeys[i - 1];
                            var b = m_ColorKeys[i];
                            c = Color.Lerp(a.color, b.color, b.time == a.time ? 1f : (time - a.time) / (b.time - a.time));
                            break;
                        }
            }
            float alpha = 1f;
            if (m_AlphaKeys.Length > 0)
            {
                alpha = m_AlphaKeys[m_AlphaKeys.Length - 1].alpha;
                if (time <= m_AlphaKeys[0].time) alpha = m_AlphaKeys[0].alpha;
                else
                    for (int i = 1; i < m_AlphaKeys.Length; i++)
                        if (time <= m_AlphaKeys[i].time)
                        {
                            var a = m_AlphaKeys[i - 1];
                            var b = m_AlphaKeys[i];
                            alpha = Mathf.Lerp(a.alpha, b.alpha, b.time == a.time ? 1f : (time - a.time) / (b.time - a.time));
                            break;
                        }
            }
            c.a = alpha;
            return c;
        }
    }
}
