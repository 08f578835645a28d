namespace PRIBEVAN.Storage
{
    /// <summary>
    /// Name of the rule or object.
    /// </summary>
    public interface INamed
    {
        /// <summary>
        /// Gets or sets the name of the rule.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; set; }
    }
}
