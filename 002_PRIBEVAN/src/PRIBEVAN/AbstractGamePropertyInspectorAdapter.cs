using System;

namespace PRIBEVAN
{
    /// <summary>
    /// Base of the inspector-serializable stand-ins for game properties.
    /// </summary>
    [Serializable]
    public abstract class AbstractGamePropertyInspectorAdapter
    {
    }
}
