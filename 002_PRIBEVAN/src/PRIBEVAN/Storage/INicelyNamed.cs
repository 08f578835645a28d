namespace PRIBEVAN.Storage
{
    /// <summary>
    /// Display name, kept apart from the name.
    /// </summary>
    public interface INicelyNamed
    {
        /// <summary>
        /// Gets or sets the name of the rule.
        /// </summary>
        /// <value>The name.</value>
        string NiceName { get; set; }
    }
}
