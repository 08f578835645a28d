namespace PRIBEVAN
{
    /// <summary>
    /// Category string used to group events and goals.
    /// </summary>
    public interface ICategory
    {
	    /// <summary>
	    /// Gets the category this event belongs to. Used for identifying different events to perform.
	    /// </summary>
	    /// <value>The category this event belongs too.</value>
	    string Category { get; }
    }
}
