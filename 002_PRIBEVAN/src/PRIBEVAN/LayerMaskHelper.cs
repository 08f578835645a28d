using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Layer mask tests.
    /// </summary>
    public static class LayerMaskHelper
    {
        /// <summary>
        /// True when the layer's bit is set in the mask.
        /// </summary>
        public static bool Contains(LayerMask mask, int layer)
        {
            return (mask.value & (1 << layer)) != 0;
        }
    }
}
