/*
 * Serializable colour, offset and on/off flag for a UI shadow or outline effect.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System;

namespace PRIBEVAN.Style
{
    [Serializable]
    public class ShadowSetting
    {
        /// <summary>
        /// Older data saved under the field name "Required" still loads into this flag.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("Required")]
        private bool enabled;

        /// <summary>
        /// The default colour is black at half opacity; the default distance below is one unit
        /// right and one unit down.
        /// </summary>
        [SerializeField]
        private Color color = new Color(0, 0, 0, .5f);

        [SerializeField]
        private Vector2 distance = new Vector2(1, -1);

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public Vector2 Distance
        {
            get { return distance; }
            set { distance = value; }
        }
    }
}
