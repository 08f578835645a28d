/*
 * Flags for the kinds of type to exclude; Protocol is 5, which is the Interface bit and the
 * Abstract bit together.
 */
using System;

namespace PRIBEVAN
{
    [Flags]
    public enum ExcludeType
    {
        None = 0,
        Interface = 1,
        Generic = 2,
        Abstract = 4,
        Protocol = 5
    }
}
