/*
 * Property attribute carrying divider drawing settings: a colour name, thickness, width fraction
 * and space, which default to white, 1, 0.85 and 45.
 */
using UnityEngine;

namespace PRIBEVAN
{
    public class DividerAttribute : PropertyAttribute
    {
        public readonly float space = 45;
        public readonly string col = "white";
        public readonly float thickness = 1.0f;
        /// <summary>
        /// Unlike the other three settings, widthPct is not readonly, so it can change after
        /// construction.
        /// </summary>
        public float widthPct = .85f;

        public DividerAttribute(string col, float thickness, float widthPct, float space)
        {
            this.col = col;
            this.thickness = thickness;
            this.widthPct = widthPct;
            this.space = space;
        }

        /// <summary>
        /// Each shorter constructor sets only its own arguments; the rest keep the initializer
        /// defaults, so DividerAttribute("red") gives thickness 1, width 0.85 and space 45.
        /// </summary>
        public DividerAttribute(string col, float thickness, float widthPct)
        {
            this.col = col;
            this.thickness = thickness;
            this.widthPct = widthPct;
        }

        public DividerAttribute(string col, float thickness)
        {
            this.col = col;
            this.thickness = thickness;
        }

        public DividerAttribute(string col)
        {
            this.col = col;
        }

        //---------------------

        public DividerAttribute(float widthPct, float thickness, float space)
        {
            // The float-only overloads take width first, while the string overloads put thickness
            // right after the colour.
            this.widthPct = widthPct;
            this.thickness = thickness;
            this.space = space;
        }

        public DividerAttribute(float widthPct, float thickness)
        {
            this.widthPct = widthPct;
            this.thickness = thickness;
        }

        public DividerAttribute(float widthPct)
        {
            this.widthPct = widthPct;
        }

        public DividerAttribute()
        {
        }
    }
}
