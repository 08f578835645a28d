// Stand-in for UnityEngine.UI.Text (Unity UI): legacy UI text with font settings, kept as data.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] FontStyle m_FontStyle = FontStyle.Normal;

        public virtual string text
        {
            get => m_Text;
            // Unity also marks the vertices and layout dirty so the text is rebuilt; nothing is
            // rebuilt here.
            set => m_Text = value ?? string.Empty;
        }

        public Font font
        {
            get => m_Font;
            set => m_Font = value;
        }

        public int fontSize
        {
            get => m_FontSize;
            set => m_FontSize = value;
        }

        public FontStyle fontStyle
        {
            get => m_FontStyle;
            set => m_FontStyle = value;
        }
    }
}
