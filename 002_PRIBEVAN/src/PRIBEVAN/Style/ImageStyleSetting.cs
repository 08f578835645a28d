using UnityEngine;
using UnityEngine.UI;


namespace PRIBEVAN.Style
{
    /// <summary>
    /// Contains graphic style setting.
    /// </summary>
    public class ImageStyleSetting : GraphicStyleSetting
    {
        [SerializeField]
        private ImageSetting imageSetting;
        
        /// <summary>
        /// ScriptableObjects should be created through CreateInstance rather than this constructor.
        /// </summary>
        public ImageStyleSetting() { }

        /// <summary>
        /// Get/Set the image setting.
        /// 
        /// This shouldn't be used directly.
        /// </summary>
        public ImageSetting ImageSetting
        {
            get { return imageSetting; }
            set { imageSetting = value; }
        }

        
        public void StyleImage(Image image)
        {

            // A null sprite keeps the image's current sprite instead of clearing it.
            if (ImageSetting.Sprite != null)
            {
                image.sprite = ImageSetting.Sprite;
            }
            // Color, type and aspect are always applied; a null image or unassigned setting throws.
            image.color = ImageSetting.Color;
            image.type = ImageSetting.ImageType;
            image.preserveAspect = ImageSetting.PreserveAspect;
        }
    }
}
