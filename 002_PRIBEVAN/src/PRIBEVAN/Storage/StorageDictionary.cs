/*
 * Keeps named storage objects in a string-keyed dictionary and adds batch lookups, typed lookups,
 * a three-stage processing pass and cached key lists. PreProcess, Process and PostProcess each
 * walk a copied key array and call the matching stage on every value. Each stage also sets each
 * value's Name to its key. GetNames and GetSortedKeys share one cache, which CreateKeyCache builds
 * as a pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


namespace PRIBEVAN.Storage
{
    public class StorageDictionary<TData> : Dictionary<string, TData>, IStorageCollection<TData>
        where TData : class, IStorage
    {
        /// <summary>
        /// The key caches are rebuilt when entries have been added since they were made.
        /// </summary>
        bool hasCachedKeys { get { return _cachedKeys != null && _cachedKeys.Length == Count; } }
        string[] _cachedKeys;
        string[] _cachedSortedKeys;

        public StorageDictionary() { }

        /// <summary>
        /// A missing key is logged and a null placed in its slot, so the result always has one
        /// entry per requested key, in the same order.
        /// </summary>
        public TData[] Get(string[] keys)
        {
            List<TData> building = new List<TData>();
            foreach (var key in keys)
            {
                TData value;
                if (TryGetValue(key, out value))
                {
                    building.Add(value);
                }
                else
                {
                    Log.Error("Dictionary", "Key does not exist in the collection '" + key + "'. Valid keys are: \n" + String.Join(", ", Keys.ToArray()));
                    building.Add(default(TData));
                }
            }

            return building.ToArray();
        }

        /// <summary>
        /// Returns null for a missing key, but a stored value of another subtype makes the cast
        /// throw InvalidCastException.
        /// </summary>
        public TDataSubType GetAsType<TDataSubType>(string key) where TDataSubType : class, TData
        {
            TData value;
            if (TryGetValue(key, out value))
            {
                return (TDataSubType)value;
            }
            return default(TDataSubType);
        }

        /// <summary>
        /// Uses as, so a value of another subtype gives false and a null out value instead of
        /// throwing.
        /// </summary>
        public bool TryGetAsType<TDataSubType>(string key, out TDataSubType subType) where TDataSubType : class, TData
        {
            TData value;
            if (TryGetValue(key, out value))
            {
                subType = value as TDataSubType;
                return subType != null;
            }

            subType = default(TDataSubType);
            return false;
        }

        public virtual void PreProcess()
        {
            var names = this.Keys.ToArray();
            for (int i = 0, length = names.Length; i < length; ++i) 
            {
                var value = this[names[i]];
                FixIssuesProcessorWarningsInEditor(names[i], value, "Pre Processor");

                value.PreProcess();
            }
        }       

        public virtual void Process()
        {
            var names = this.Keys.ToArray();
            for (int i = 0, length = names.Length; i < length; ++i)
            {
                // The try wraps each entry separately, so a value that fails in Process is logged
                // and the loop moves on to the rest.
                try 
                {
                    var value = this[names[i]];
                    value.Name = names[i];
                    value.Process();
                } 
                catch(Exception e) 
                {
                    Log.Error("Serialisation", "Caught serialisation exception in Processing of '" + this[names[i]] + "': " + e.Message + "\n\n" + e.StackTrace);
                }
            }           
        }

        protected static bool IsValidEntry(string name)
        {
            // Example: DummyHero gives false and Hero gives true.
            return !name.StartsWith("Dummy");
        }

        public virtual void PostProcess()
        {
            var names = this.Keys.ToArray();
            for (int i = 0, length = names.Length; i < length; ++i)
            {
                var value = this[names[i]];
                FixIssuesProcessorWarningsInEditor(names[i], value, "Post Processor");

                value.PostProcess();
            }
        }

        /// <summary>
        /// Warns when the key contains the rule file name derived from TData, then renames the
        /// value to its key when the two differ.
        /// </summary>
        private void FixIssuesProcessorWarningsInEditor (string key, TData value, string invokerPrefix)
        {
            var type = typeof(TData);
            string ruleName = RuleUtil.GetRuleFilename(type);
            if(key.Contains(ruleName))
            {
                Log.Warn("Rules", invokerPrefix+" - Found Entry named '"+key+"' had the base type information in its key from rules '" + type + "'. This should have been renamed on export!");
            }

            if(key != value.Name)
            {
                value.Name = key;
            }
        }

        public virtual TData[] GetValues()
        {
            return this.Values.ToArray();
        }

        private void CreateKeyCache()
        {
            if (hasCachedKeys)
                return;

            // The unsorted cache follows the dictionary's own key order. The sorted cache holds
            // the values' names after sorting by name, and those names match the keys once any
            // processing stage has run.
            _cachedKeys = this.Keys.ToArray();
            List<TData> values = this.Values.ToList();
            values.Sort(new Sorting.SortByName<TData>());
            _cachedSortedKeys = NamedUtils.GetNames(values);
        }

        public string[] GetNames()
        {
            if(!hasCachedKeys)
            {
                CreateKeyCache();
            }

            return _cachedKeys;
        }

        public string[] GetSortedKeys()
        {
            if(!hasCachedKeys)
            {
                CreateKeyCache();
            }
            

            return _cachedSortedKeys;
        }

        /// <summary>
        /// Prefers the entry keyed Default, then falls back to the first value in enumeration
        /// order, and gives null for an empty dictionary.
        /// </summary>
        public TData DefaultRule()
        {
            TData data;
            if(this.TryGetValue("Default", out data))
            {
                return data;
            }
            else if(this.Count > 0)
            {
                // Just get the very first rule...not very "predictable" or stable, but it IS a fallback.
                return this.GetValues().First();
            }

            return null;
        }
    }
}
