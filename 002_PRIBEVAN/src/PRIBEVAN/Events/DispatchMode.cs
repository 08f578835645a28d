namespace PRIBEVAN.Events
{
    /// <summary>
    /// How far a message spreads from the object it starts at.
    /// </summary>
    public enum DispatchMode
    {
        /// <summary>
        /// Don't use child components, just use this one.
        /// </summary>
        Self,

        /// <summary>
        /// Include this and all child UIBlockers which are part of this UIBlocker.
        /// </summary>
        SelfAndChildren,

        /// <summary>
        /// Parent object only.
        /// </summary>
        Parent,

        /// <summary>
        /// Parent & all of this UIBlocker's children.
        /// </summary>
        ParentAndChildren,

        /// <summary>
        /// Include everything from the root.
        /// </summary>
        Root,

        /// <summary>
        /// Sends to every object rather than following the hierarchy.
        /// </summary>
        Broadcast
    }
}
