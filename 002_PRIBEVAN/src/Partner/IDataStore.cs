using PRIBEVAN.Storage;

namespace Partner
{
    /// <summary>
    /// Where stored data lives and in what format.
    /// </summary>
    public interface IDataStore
    {
        /// <summary>
        /// Gets or sets the format of the data which will be stored in the data store.
        /// </summary>
        /// <value>The format.</value>
        StorageFormat Format { get; set; }

        /// <summary>
        /// Gets or sets the location of the data store.
        /// </summary>
        /// <value>The location.</value>
        StorageLocationType Location { get; set; }

        /// <summary>
        /// If a subdirectory should be included within the store location path then supply it here.
        /// </summary>
        /// <value>The subdirectory.</value>
        string Subdirectory { get; set; }
    }
}
