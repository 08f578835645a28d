using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PRIBEVAN.Storage;

namespace Partner
{
    /// <summary>
    /// The stored configuration of a rule manager: its own storage settings and one definition per
    /// rule type it loads. Read from Resources/RuleCollections/&lt;Manager&gt;DatasetDefinition.
    /// </summary>
    public class RuleDatasetDefinition : IDataStore
    {
        /// <summary>
        /// The rule manager type, e.g. GlobalProperties.
        /// </summary>
        public Type RuleCollectionType { get; set; }

        public StorageFormat Format { get; set; }

        public StorageLocationType Location { get; set; }

        public string Subdirectory { get; set; }

        public Dictionary<Type, RuleDefinition> Definitions { get; set; }

        [JsonIgnore]
        public bool HasDefinitions
        {
            get { return Definitions != null && Definitions.Count > 0; }
        }

        /// <summary>
        /// Identifies the dataset: manager type, location and subdirectory.
        /// </summary>
        [JsonIgnore]
        public string StorageID
        {
            get { return (RuleCollectionType != null ? RuleCollectionType.Name : string.Empty) + ":" + Location + "/" + Subdirectory; }
        }
    }
}
