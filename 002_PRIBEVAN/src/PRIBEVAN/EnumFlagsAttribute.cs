using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Default editor for enums can't handle enums that specify multiple values
    /// </summary>
    public class EnumFlagsAttribute : PropertyAttribute
    {
    }
}
