// Stand-in for TextMeshPro's text components (TMPro.TMP_Text, TextMeshProUGUI, TMP_TextInfo, FontStyles): the text and its settings kept as data, with its line count and a simple height estimate; nothing is drawn.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        LowerCase = 8,
        UpperCase = 16,
        SmallCaps = 32,
        Strikethrough = 64,
        Superscript = 128,
        Subscript = 256,
        Highlight = 512
    }

    /// <summary>What the layout of the text gives (counted from the current text when read).</summary>
    public class TMP_TextInfo
    {
        public int lineCount;
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        // Estimate of the rendered size of a character, relative to the font size.
        const float CharacterWidth = 0.5f;
        const float LineHeight = 1.2f;

        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected float m_fontSizeMax = 72f;
        [SerializeField] protected int m_maxVisibleCharacters = 99999;
        [SerializeField] protected int m_maxVisibleLines = 99999;

        readonly TMP_TextInfo m_textInfo = new TMP_TextInfo();

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }

        public TMP_FontAsset font
        {
            get { return m_fontAsset; }
            set { m_fontAsset = value; }
        }

        public FontStyles fontStyle
        {
            get { return m_fontStyle; }
            set { m_fontStyle = value; }
        }

        public float fontSizeMax
        {
            get { return m_fontSizeMax; }
            set { m_fontSizeMax = value; }
        }

        public int maxVisibleCharacters
        {
            get { return m_maxVisibleCharacters; }
            set { m_maxVisibleCharacters = value; }
        }

        public int maxVisibleLines
        {
            get { return m_maxVisibleLines; }
            set { m_maxVisibleLines = value; }
        }

        /// <summary>Line count of the current text (rich-text tags not counted).</summary>
        public TMP_TextInfo textInfo
        {
            get
            {
                string[] lines = LayoutLines();
                m_textInfo.lineCount = string.Concat(lines).Length == 0 ? 0 : lines.Length;
                return m_textInfo;
            }
        }

        /// <summary>Height of the wrapped lines, estimated from the font size.</summary>
        public float preferredHeight
        {
            get { return textInfo.lineCount * m_fontSize * LineHeight; }
        }

        string VisibleText()
        {
            var builder = new StringBuilder(m_text.Length);
            bool inTag = false;
            foreach (char c in m_text)
            {
                if (c == '<') inTag = true;
                else if (c == '>' && inTag) inTag = false;
                else if (!inTag && c != '\r') builder.Append(c);
            }
            return builder.ToString();
        }

        /// <summary>The text broken into lines at line breaks and, when the width is known, wrapped to it.</summary>
        string[] LayoutLines()
        {
            var lines = new System.Collections.Generic.List<string>();
            float width = rectTransform != null ? rectTransform.rect.width : 0f;
            int perLine = width > 0f && m_fontSize > 0f ? Math.Max(1, (int)(width / (m_fontSize * CharacterWidth))) : int.MaxValue;
            foreach (var paragraph in VisibleText().Split('\n'))
            {
                if (paragraph.Length <= perLine)
                {
                    lines.Add(paragraph);
                    continue;
                }
                for (int start = 0; start < paragraph.Length; start += perLine)
                    lines.Add(paragraph.Substring(start, Math.Min(perLine, paragraph.Length - start)));
            }
            return lines.ToArray();
        }
    }

    /// <summary>TextMeshPro text in a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>A TextMeshPro font asset (loaded from Resources or asset bundles by name).</summary>
    public class TMP_FontAsset : ScriptableObject
    {
    }
}
