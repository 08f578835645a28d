using System;
using Model;
using Newtonsoft.Json;
using PRIBEVAN.Storage;

namespace Partner
{
    /// <summary>
    /// Where and how one rule type of a dataset is stored, and whether it is saved.
    /// </summary>
    public class RuleDefinition : IDataStore
    {
        /// <summary>
        /// The rule type, e.g. GameProperty or IGameEvent.
        /// </summary>
        public Type RuleType { get; set; }

        public DataModelMode DataModelMode { get; set; }

        public StorageFormat Format { get; set; }

        public StorageLocationType Location { get; set; }

        public string Subdirectory { get; set; }

        /// <summary>
        /// Identifies the stored data: rule type, location and subdirectory.
        /// </summary>
        [JsonIgnore]
        public string StorageID { get; private set; }

        /// <summary>
        /// Rebuilds the StorageID after the location or subdirectory changed.
        /// </summary>
        public void RefreshID()
        {
            StorageID = (RuleType != null ? RuleType.Name : string.Empty) + ":" + Location + "/" + Subdirectory;
        }
    }
}
