using System;

using UnityEngine;
using UnityEngine.UI;


namespace PRIBEVAN.Style
{
    /// <summary>
    /// Contains information about how a font view should be styled.
    /// </summary>
    [Serializable]
    public class FontSetting
    {
        /// <summary>
        /// White opaque color by default; size and style start at zero and Normal.
        /// </summary>
        [SerializeField]
        private Font font;

        // The size of the Font
        [SerializeField]
        private int size;

        // The FontStyle of the Text (Normal,Bold,Italic)
        [SerializeField]
        private FontStyle style;

        // The Color of the Text
        [SerializeField]
        private Color color = new Color(1, 1, 1, 1);




        public Font Font
        {
            get { return font; }
            set { font = value; }
        }

        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        public FontStyle Style
        {
            get { return style; }
            set { style = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
    }
}
