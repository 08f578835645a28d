namespace PRIBEVAN
{
    /// <summary>
    /// Sets whether an event may fire more than once.
    /// </summary>
    public enum EventFiring
    {
        /// <summary>
        /// Event is stateless and is invoked each time.
        /// </summary>
        Stateless,
        /// <summary>
        /// Only one shot is taken. Once it is fired it is not allowed to be fired again.
        /// </summary>
        OneShot
    }
}
