/*
 * ScriptableObject asset that bundles font, shadow and outline settings and copies them onto a UI
 * Text and its Shadow and Outline effects; the outline reuses the ShadowSetting type.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

namespace PRIBEVAN.Style
{
    [System.Serializable]
    public class StyleSetting : ScriptableObject
    {

        [SerializeField]
        private FontSetting fontSetting;

        [SerializeField]
        private ShadowSetting shadowSetting;

        [SerializeField]
        private ShadowSetting outlineSetting;

        public FontSetting FontSetting
        {
            get { return fontSetting; }
            set { fontSetting = value; }
        }

        public ShadowSetting ShadowSetting
        {
            get { return shadowSetting; }
            set { shadowSetting = value; }
        }

        public ShadowSetting OutlineSetting
        {
            get { return outlineSetting; }
            set { outlineSetting = value; }
        }

        /// <summary>
        /// Applies style settings to text object.
        /// </summary>
        public void StyleText(Text text)
        {
            // FontSetting and text are used without null checks, so both must be set.
            text.font = this.FontSetting.Font;
            text.fontSize = this.FontSetting.Size;
            text.fontStyle = this.FontSetting.Style;
            text.color = this.FontSetting.Color;
        }

        public void StyleShadow(Shadow shadow)
        {
            // Unity's object truth test treats a missing or destroyed component as false. The
            // Enabled flag is not consulted here, so an existing effect is always restyled.
            if (!shadow) return;

            shadow.effectColor = this.ShadowSetting.Color;
            shadow.effectDistance = this.ShadowSetting.Distance;
        }

        public void StyleOutline(Outline outline)
        {
            if (!outline) return;

            outline.effectColor = this.OutlineSetting.Color;
            outline.effectDistance = this.OutlineSetting.Distance;
        }
    }
}
