/*
 * Applies an ImageStyleSetting to the Image and to its shadow and outline whenever the style
 * changes or a different setting is assigned.
 */
using UnityEngine.UI;

namespace PRIBEVAN.Style
{
    public class StyledImage : StyledGraphic<Image>
    {
        [UnityEngine.SerializeField]
        private ImageStyleSetting imageStyleSetting;

        public ImageStyleSetting ImageStyleSetting
        {
            get { return imageStyleSetting; }
            set
            {
                // Assigning the same reference does not restyle.
                if (value != imageStyleSetting)
                {
                    imageStyleSetting = value;
                    OnStyleChanged();
                }
            }
        }

        public override void OnStyleChanged()
        {
            if (ImageStyleSetting == null)
            {
                Log.Error("GUI", "StyleSetting is null");
                return;
            }
            ImageStyleSetting.StyleImage(Graphic);

            // A missing effect is added only when its setting is enabled. An existing one is
            // passed on regardless, and a still-missing one is passed as null.
            if (!Shadow && ImageStyleSetting.ShadowSetting.Enabled)
                Shadow = GameObject.AddComponent<Shadow>();
            ImageStyleSetting.StyleShadow(Shadow);

            if (!Outline && ImageStyleSetting.OutlineSetting.Enabled)
                Outline = GameObject.AddComponent<Outline>();
            ImageStyleSetting.StyleOutline(Outline);
        }
    }
}
