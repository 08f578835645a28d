// Stand-in for the UnityEngine asset types (Unity engine): TextAsset, Texture/Texture2D, RenderTexture, Sprite, Shader,
// Material, Font — data only, nothing is drawn.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("") { }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }

        public byte[] bytes => (byte[])m_Bytes.Clone();

        public string text
        {
            get
            {
                // Unity drops a UTF-8 byte order mark from the text.
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    // The pixels are not kept: a texture has its size and, when loaded from a file, the file's bytes.
    public sealed class Texture2D : Texture
    {
        byte[] m_EncodedData;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Images are not decoded here: the texture keeps the encoded bytes and takes the size from a PNG header if there is one.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            m_EncodedData = (byte[])data.Clone();
            // A JPG, or any data that is not PNG, keeps the size the texture already had; Unity
            // decodes both PNG and JPG and resizes the texture to the image.
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return true;
        }
    }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, DefaultHDR = 9 }

    public class RenderTexture : Texture
    {
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public bool Create() => true;

        // The pixels drawn on (GL quads), one flag a pixel.
        bool[] m_Covered;

        internal void Clear() => m_Covered = null;

        internal void Cover(float xMin, float yMin, float xMax, float yMax)
        {
            if (m_Covered == null) m_Covered = new bool[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    float u = (x + 0.5f) / width, v = (y + 0.5f) / height;
                    if (u >= xMin && u <= xMax && v >= yMin && v <= yMax) m_Covered[y * width + x] = true;
                }
        }

        /// <summary>The share of the pixels drawn on since the last clear.</summary>
        internal float CoveredShare
        {
            get
            {
                if (m_Covered == null || m_Covered.Length == 0) return 0f;
                int n = 0;
                foreach (var c in m_Covered) if (c) n++;
                return (float)n / m_Covered.Length;
            }
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                name = texture != null ? texture.name : ""
            };
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        // One shader object per name, so shaders compare equal by name as Unity's do.
        public static Shader Find(string name)
        {
            // Any name gives a shader here; Unity's Find returns null for a shader that is not in
            // the build.
            if (!s_Shaders.TryGetValue(name, out var s)) s_Shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var p in source.m_Properties) m_Properties[p.Key] = p.Value;
        }

        public Texture mainTexture { get => Get<Texture>("_MainTex", null); set => SetTexture("_MainTex", value); }

        T Get<T>(string name, T fallback) => m_Properties.TryGetValue(name, out var v) && v is T t ? t : fallback;

        public void SetFloat(string name, float value) => m_Properties[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetColor(string name, Color value) => m_Properties[name] = value;
        public void SetTexture(string name, Texture value) => m_Properties[name] = value;
        public Vector2 GetTextureOffset(string name) => Get(name + "_Offset", Vector2.zero);
        public void SetTextureOffset(string name, Vector2 value) => m_Properties[name + "_Offset"] = value;
        public bool SetPass(int pass) => true;
    }

    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public sealed class Font : Object
    {
    }
}
