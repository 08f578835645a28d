namespace PRIBEVAN
{
    /// <summary>
    /// Gives an instance an ID that stays the same across save games; here it can only be read.
    /// </summary>
    public interface IPersistant
    {
        /// <summary>
        /// Gets or sets a unique number (Guid) for this instance so that it 
        /// can be persisted between save games or ID.
        /// NOTE: Should ONLY use a setter if it is required. If you do then ensure each time the Guid
        /// is set you create a new one.
        /// </summary>
        /// <value>The persistant instance identifier.</value>
        string PersistantInstanceID { get; }
    }
}
