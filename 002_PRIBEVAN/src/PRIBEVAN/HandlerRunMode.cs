using System;

namespace PRIBEVAN
{
    /// <summary>
    /// Either is its own bit (4), not ByCode and ByTrigger combined (3); Unset is zero.
    /// </summary>
    [Flags]
    public enum HandlerRunMode
    {
        Unset = 0,
        ByCode = 1,
        ByTrigger = 2,
        Either = 4,
        /// <summary>
        /// The mode of a handler not yet set up (Unset); OnAwake turns it into ByCode.
        /// </summary>
        OnlyOnAwakeOrStart = Unset,
    }
}
