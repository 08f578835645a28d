/*
 * Serializable bundle of values that ImageStyleSetting copies onto a UI Image: sprite, tint
 * colour, image type and aspect flag.
 */
using System;

using UnityEngine;
using UnityEngine.UI;


namespace PRIBEVAN.Style
{
    /// <summary>
    /// Contains information about how an image view should be styled.
    /// </summary>
    [Serializable]
    public class ImageSetting
    {
        /// <summary>
        /// Left null to keep the image's current sprite, since ImageStyleSetting only assigns it
        /// when set.
        /// </summary>
        [SerializeField]
        private Sprite sprite;

        // The Color of the UI.Image
        [SerializeField]
        private Color color = new Color(1, 1, 1, 1);

        /// <summary>
        /// Stored as Unity's Image.Type, so it maps directly onto the component's type.
        /// </summary>
        [SerializeField]
        private Image.Type imageType;

        [SerializeField]
        private bool preserveAspect;
        public Sprite Sprite
        {
            get { return sprite; }
            set { sprite = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public Image.Type ImageType
        {
            get { return imageType; }
            set { imageType = value; }
        }

        public bool PreserveAspect
        {
            get { return preserveAspect; }
            set { preserveAspect = value; }
        }
    }
}
