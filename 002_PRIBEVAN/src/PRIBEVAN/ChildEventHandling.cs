namespace PRIBEVAN
{
    /// <summary>
    /// Controls which of an event's child events get invoked.
    /// </summary>
    public enum ChildEventHandling
    {
        /// <summary>
        /// Invoke all events.
        /// </summary>
        All,
        /// <summary>
        /// Invoke a random event.
        /// </summary>
        Random,
        /// <summary>
        /// Only invoke the event with the highest priority.
        /// </summary>
        Prioritised
    }
}
