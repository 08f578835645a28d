using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Use this attribute to get the current scene's area reference as a Transform
    /// via the inspector. If no scene has been loaded or the scene does not have 
    /// a reference to an area then this attribute will have null as a value.
    ///
    /// To set this attribute look for the helper class 'AreaAttributeValueProcessor'.
    /// </summary>
    public class AreaAttribute : PropertyAttribute
    {
    }
}
