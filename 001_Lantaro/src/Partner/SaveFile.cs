using System;
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;
using Newtonsoft.Json;

namespace Partner
{
    /// <summary>
    /// Base of a game's save file, stored as JSON through SaveManager. It holds the rule sets'
    /// dataset definitions by collection name and the data model version it was written with; the
    /// game's class adds its own state and fills or applies it in Save and Load.
    /// </summary>
    public abstract class SaveFile
    {
        [JsonProperty]
        public int DataModelVersion { get; set; }

        [JsonProperty]
        public Dictionary<string, RuleDatasetDefinition> Rules { get; set; }

        /// <summary>
        /// Applies the loaded data. The callback runs once loading has finished, which may be after
        /// this returns.
        /// </summary>
        public virtual bool Load(MonoBehaviour behaviour, Action callback)
        {
            if (callback != null)
                callback();
            return true;
        }

        /// <summary>
        /// Gathers the game's data into this file before it is written. The subdirectory is where
        /// the data saved beside the file goes.
        /// </summary>
        public virtual bool Save(string saveName, string subdirectory = null)
        {
            return true;
        }
    }
}
