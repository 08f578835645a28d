// Stand-in for Unity's immediate-mode drawing (UnityEngine.GUI / GUIStyle / GUIUtility / GL, and WebCamDevice; Unity
// engine): compile-only data, nothing is drawn and OnGUI is never called here; GL marks what its quads cover.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0, UpperCenter = 1, UpperRight = 2,
        MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
        LowerLeft = 6, LowerCenter = 7, LowerRight = 8
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            alignment = other.alignment;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            normal = new GUIStyleState { textColor = other.normal.textColor };
        }

        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle();
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;

        public static void Label(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) => false;
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => clientRect;
        public static void DragWindow(Rect position) { }
    }

    public static class GUIUtility
    {
        /// <summary>The clipboard; kept in memory here.</summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    // Low-level immediate drawing (Unity engine GL): nothing is drawn, but the quads drawn during a camera's
    // OnPostRender mark the area they cover on its render texture (coordinates 0..1 as under LoadOrtho).
    public static class GL
    {
        public const int QUADS = 7;
        static readonly List<Vector2> s_Vertices = new List<Vector2>();
        internal static RenderTexture Target;

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) => s_Vertices.Clear();
        public static void Color(Color c) { }
        public static void TexCoord2(float x, float y) { }
        public static void Vertex3(float x, float y, float z) => s_Vertices.Add(new Vector2(x, y));

        public static void End()
        {
            for (int i = 0; i + 3 < s_Vertices.Count && Target != null; i += 4)
            {
                var quad = s_Vertices.GetRange(i, 4);
                Target.Cover(Mathf.Min(quad[0].x, quad[2].x), Mathf.Min(quad[0].y, quad[2].y), Mathf.Max(quad[0].x, quad[2].x), Mathf.Max(quad[0].y, quad[2].y));
            }
            s_Vertices.Clear();
        }

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            if (clearColor && Target != null) Target.Clear();
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }
}
