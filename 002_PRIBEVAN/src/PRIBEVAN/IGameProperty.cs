using PRIBEVAN.Storage;

namespace PRIBEVAN
{
    /// <summary>
    /// Named, stored value with a runtime type, used in conditions.
    /// </summary>
    public interface IGameProperty : IStorage, INicelyNamed
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        object Value { get; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        System.Type Type { get; }

        /// <summary>
        /// True if a value has been assigned.
        /// </summary>
        bool IsSet();
        /// <summary>
        /// With willError set, an unset value is meant to be reported as an error.
        /// </summary>
        bool IsSet( bool willError );

        /// <summary>
        /// Determines whether this instance is comparable to the specified other.
        /// </summary>
        /// <returns><c>true</c> if this instance is comparable to the specified other; otherwise, <c>false</c>.</returns>
        /// <param name="other">Other.</param>
        bool IsComparable( IGameProperty other );
    }
}
