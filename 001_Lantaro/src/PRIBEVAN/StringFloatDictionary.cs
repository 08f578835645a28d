using System;
using System.Collections.Generic;

namespace PRIBEVAN
{
    /// <summary>
    /// Float values by name, for showing in the inspector.
    /// </summary>
    [Serializable]
    public class StringFloatDictionary : Dictionary<string, float>
    {
    }
}
