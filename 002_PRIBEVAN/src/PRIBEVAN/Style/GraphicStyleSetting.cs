using UnityEngine;
using UnityEngine.UI;


namespace PRIBEVAN.Style
{
    /// <summary>
    /// Contains graphic style setting.
    /// </summary>
    public class GraphicStyleSetting : ScriptableObject
    {
        /// <summary>
        /// Both settings share the ShadowSetting type because Unity's Outline derives from Shadow.
        /// </summary>
        [SerializeField]
        private ShadowSetting shadowSetting;

        [SerializeField]
        private ShadowSetting outlineSetting;
        
        public GraphicStyleSetting() { }

        /// <summary>
        /// Get/Set the drop shadow setting.
        /// 
        /// This should not be used directly.
        /// </summary>
        public ShadowSetting ShadowSetting
        {
            get { return shadowSetting; }
            set { shadowSetting = value; }
        }

        /// <summary>
        /// Get/Set the outlining setting.
        /// 
        /// Should not be used directly.
        /// </summary>
        public ShadowSetting OutlineSetting
        {
            get { return outlineSetting; }
            set { outlineSetting = value; }
        }

        /// <summary>
        /// Set the style of the provided shadow component.
        /// </summary>
        public void StyleShadow(Shadow shadow)
        {
            // Uses Unity's bool conversion, so a destroyed component is skipped as well as null.
            if (!shadow)
            {
                return;
            }

            // Throws if no shadow setting has been assigned.
            shadow.effectColor = ShadowSetting.Color;
            shadow.effectDistance = ShadowSetting.Distance;
        }

        /// <summary>
        /// Set the style of the provided outline (which inherits from shadow)
        /// </summary>
        public void StyleOutline(Outline outline)
        {
            if (!outline)
            {
                return;
            }

            ((Shadow)outline).effectColor = OutlineSetting.Color;
            ((Shadow)outline).effectDistance = OutlineSetting.Distance;
        }
    }
}
