using PRIBEVAN.Storage;
using Model;

namespace Audio
{
    /// <summary>
    /// Represents a container for a mapping containing a mapping name and its associated
    /// Wwise event mapping. 
    /// </summary>
    public interface IAudioEventMapping : PRIBEVAN.Storage.INamed
    {
        /// <summary>
        /// Gets the Audio event associated to this rule.
        /// </summary>
        /// <value>The audio event for this rule.</value>
        string AudioEvent { get; }

        /// <summary>
        /// Makes a copy of the specified mapping. Design to duplicate by value, not reference.
        /// </summary>
        /// <param name="mapping">Mapping to copy.</param>
        void DeepCopy(IAudioEventMapping mapping);

        /// <summary>
        /// Takes a fallback name, which suggests it is used when the mapping has no name of its own
        /// yet.
        /// </summary>
        void Update(string defaultName);
    }
}
