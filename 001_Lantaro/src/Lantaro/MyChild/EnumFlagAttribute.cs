/*
 * Unity PropertyAttribute for a field, with an optional enumName string set by the second
 * constructor.
 */
using UnityEngine;

namespace Lantaro.MyChild
{
    public class EnumFlagAttribute : PropertyAttribute
    {
        public string enumName;
        public EnumFlagAttribute()
        {
        }
        public EnumFlagAttribute(string name) { enumName = name; }
    }
}
