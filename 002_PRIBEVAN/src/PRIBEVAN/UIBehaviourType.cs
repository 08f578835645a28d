namespace PRIBEVAN
{
    /// <summary>
    /// How a UI element is shown and hidden.
    /// </summary>
    public enum UIBehaviourType
    {
        /// <summary>
        /// Do not fade, just enable / disable immediately.
        /// </summary>
        Immediate,
        /// <summary>
        /// Use the IDisableOverTime and IEnableOverTime behaviours on
        /// all component parts of a UIBehaviour.
        /// </summary>
        FadeOverTime,
        /// <summary>
        /// Use the Hide / Show property of a UIBehaviour to block
        /// or display it on the screen.
        /// </summary>
        Hide,
        /// <summary>
        /// Same as Immediate, but the UIBlocker [Cannot be pressed through]
        /// will be set for a #long enough time for the panel to fade# out or in.
        /// This should be used to block control whilst the screen fades in or out and so the player
        /// cannot advance until then.
        /// </summary>
        FadeInstantBlock
    }
}
