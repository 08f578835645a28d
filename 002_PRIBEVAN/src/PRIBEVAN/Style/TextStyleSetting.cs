/*
 * Graphic style asset extended with a font setting; StyleText copies its font, size, style and
 * colour onto a UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PRIBEVAN.Style
{
    [System.Serializable]
    public class TextStyleSetting : GraphicStyleSetting
    {
        [SerializeField]
        private FontSetting fontSetting;

        public FontSetting FontSetting
        {
            get { return fontSetting; }
            set { fontSetting = value; }
        }

        /// <summary>
        /// Applies style settings to text object.
        /// </summary>
        public void StyleText(Text text)
        {

            // FontSetting and text are read without null checks, so both must be assigned.
            text.font = this.FontSetting.Font;
            text.fontSize = this.FontSetting.Size;
            text.fontStyle = this.FontSetting.Style;
            text.color = this.FontSetting.Color;
        }
    }

}
