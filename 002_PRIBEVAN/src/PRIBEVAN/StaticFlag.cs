using System;
using Model;

namespace PRIBEVAN
{
    /// <summary>
    /// A fake lame enum. We can only guarantee modification of the selected _staticFlagsSelected property.
    /// _staticFlags is subject to change if other static flags are added into UnityEditor.
    /// </summary>
    [Flags]
    public enum StaticFlag
    {
        /// <summary>
        /// Each member has its own bit, so members can be combined, and None is zero.
        /// </summary>
        None         = 0,
        Lightmap     = 1 << 0,
        Occluder     = 1 << 1,
        Batching     = 1 << 2,
        Navigation   = 1 << 3,
        Occludee     = 1 << 4,
        OffMeshLink  = 1 << 5,
        ReflectionProbe = 1 << 6
    }
}
