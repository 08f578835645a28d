/*
 * Bit flags for animation progress; Started is zero, meaning no bit is set.
 */
using System;

namespace PRIBEVAN.Anims
{
    [Flags]
    public enum AnimationProgressMask
    {
        Started = 0,
        Running = 1 << 0,
        Completed = 1 << 1,
        Looping = 1 << 2,
        Looped = 1 << 3
    }
}
