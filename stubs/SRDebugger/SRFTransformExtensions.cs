// Stand-in for SRF.SRFTransformExtensions (SRF, the utility library shipped with SRDebugger).
using UnityEngine;

namespace SRF
{
    public static class SRFTransformExtensions
    {
        /// <summary>Destroys every child object of t (at the end of the frame, like Object.Destroy).</summary>
        public static void DestroyChildren(this Transform t)
        {
            for (int i = t.childCount - 1; i >= 0; i--)
                Object.Destroy(t.GetChild(i).gameObject);
        }
    }
}
