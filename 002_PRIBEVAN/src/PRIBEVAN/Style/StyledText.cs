/*
 * Applies a TextStyleSetting to the UI Text and to its shadow and outline whenever the style
 * changes or a different setting is assigned.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace PRIBEVAN.Style
{
    public class StyledText : StyledGraphic<Text>
    {
        /// <summary>
        /// Data saved under the older name "styleSetting" still loads here.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("styleSetting")]
        private TextStyleSetting textStyleSetting;

        public TextStyleSetting TextStyleSetting
        {
            get { return textStyleSetting; }
            set
            {
                // Assigning the same reference does not restyle.
                if (value != textStyleSetting)
                {
                    textStyleSetting = value;
                    OnStyleChanged();
                }
            }
        }

        public override void OnStyleChanged()
        {
            if (TextStyleSetting == null)
            {
                Log.Error("GUI", "StyleSetting is null");
                return;
            }
            TextStyleSetting.StyleText(Graphic);

            // Effects are added only when they are enabled in the setting; existing ones are
            // restyled either way.
            if (!Shadow && TextStyleSetting.ShadowSetting.Enabled)
                Shadow = GameObject.AddComponent<Shadow>();
            TextStyleSetting.StyleShadow(Shadow);

            if (!Outline && TextStyleSetting.OutlineSetting.Enabled)
                Outline = GameObject.AddComponent<Outline>();
            TextStyleSetting.StyleOutline(Outline);
        }
    }
}
