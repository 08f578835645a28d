/*
 * Manages rule collections. For each rule type it builds a path from the shared storage settings,
 * creates or reuses a DataLoader that deserializes a StorageDictionary of that type, records which
 * types were loaded, and exposes keys, values and names from those dictionaries. Storage format,
 * location, subdirectory and four path caches are static, so every rule manager shares them;
 * SetDefinition and Clear empty the caches so paths are rebuilt. Subclasses implement LoadAllRules
 * and SaveAllRules, and after loading, PostProcess runs each loaded collection's processor. Saving
 * serializes a dictionary back into the same folder layout the loaders read from, preprocessing it
 * first when not in play mode.
 */
using PRIBEVAN;
using PRIBEVAN.Notifications;
using PRIBEVAN.Storage;
using Partner;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace PRIBEVAN
{
    /// <summary>
    /// Concrete managers supply whole-set loading and saving plus OnClear; the per-type loading,
    /// path building and saving below are shared by them.
    /// </summary>
    public abstract class AbstractRules : IRuleManager, IInitialise
    {
        /// <summary>
        /// Path caches keyed by rule type. They are static, so they are shared by all instances and
        /// subclasses; entries are added once and only dropped by SetDefinition or Clear.
        /// </summary>
        private static Dictionary<Type, string> _ruleFilenames = new Dictionary<Type, string>();
        private static Dictionary<Type, string> _ruleFilepaths = new Dictionary<Type, string>();
        private static Dictionary<Type, string> _ruleFolderPaths = new Dictionary<Type, string>();
        /// <summary>
        /// Keyed only by type, so the subdirectory given on the first call for a type is the one
        /// kept until the caches are cleared.
        /// </summary>
        private static Dictionary<Type, string> _fullRulePaths = new Dictionary<Type, string>();

        //Stored on the loader
        protected Dictionary<Type, ILoader> _loaders;
        /// <summary>
        /// Rule types in the order they were first loaded through LoadDictionary; created lazily by
        /// the LoadedTypes property.
        /// </summary>
        private List<Type> _loadedTypes;

        /// <summary>
        /// Shared storage settings read by every load and save in every manager; they are changed
        /// through SetDatasetDefinition.
        /// </summary>
        public static StorageFormat StorageFormat { get; protected set; }
        public static StorageLocationType StorageLocationType { get; protected set; }
        public static string Subdirectory { get; protected set; }

        public static string RuleLocation
        {
            // Turns the dotted preference prefix into a folder path, e.g. a prefix of "a.b" gives
            // "a/b"; load and save paths put this in front of the subdirectory except for
            // persistent-path storage.
            get { return AppSettings.PrefPrefix.Replace(".", "/"); }
        }

        public bool Initialised { get; set; }

        /// <summary>
        /// Snapshot of the shared storage settings tagged with the runtime manager type.
        /// </summary>
        public RuleDatasetDefinition GetDefinition()
        {
            return new RuleDatasetDefinition()
            {
                RuleCollectionType = GetType(),
                Format = AbstractRules.StorageFormat,
                Location = AbstractRules.StorageLocationType,
                Subdirectory = AbstractRules.Subdirectory
            };
        }

        public void SetDefinition<TDataStore>(TDataStore data) where TDataStore : IDataStore
        {
            // Cached paths embed the old subdirectory and format extension, so they are emptied
            // before the new settings take effect.
            _ruleFilenames.Clear();
            _ruleFolderPaths.Clear();
            _ruleFilepaths.Clear();
            _fullRulePaths.Clear();
            SetDatasetDefinition(data.Format, data.Location, data.Subdirectory);
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        protected static bool SetDatasetDefinition(StorageFormat format, StorageLocationType location, string subdirectory)
        {
            AbstractRules.StorageFormat = format;
            AbstractRules.StorageLocationType = location;
            AbstractRules.Subdirectory = subdirectory;
            return true;
        }

        /// <summary>
        /// Empties only the path caches; this method leaves _loaders and LoadedTypes as they are,
        /// and OnClear is the subclass hook for anything more.
        /// </summary>
        public void Clear()
        {
            _ruleFilenames.Clear();
            _ruleFolderPaths.Clear();
            _ruleFilepaths.Clear();
            _fullRulePaths.Clear();
            OnClear();
        }

        public abstract bool LoadAllRules();

        public abstract bool LoadAllRules(RuleDatasetDefinition definition);

        public abstract bool SaveAllRules();

        public abstract bool SaveAllRules(RuleDatasetDefinition definition);

        protected abstract void OnClear();


        /// <summary>
        /// Called on Awake
        /// </summary>
        protected abstract void Initialise();


        //Allows direct access to the implemented class functions
        public virtual void OnInitialise() {}

        /// <summary>
        /// Call after loading rules, allows pointers between collections to configured
        /// </summary>
        public virtual void PostProcess()
        {
            // With no loaders there is nothing to process, so one error is logged and the pass
            // ends.
            if (CollectionExtension.IsNullOrEmpty(_loaders))
            {
                Log.Error("No rules have been loaded");
                return;
            }

            var types = _loaders.Keys.ToArray();

            Log.ErrorIf("Rules", types.Length == 0, "Can't post process rule data, since no rules have been loaded.");

            for (int t = 0; t < types.Length; t++)
            {
                var loader = _loaders[types[t]];
                var type = types[t];

                // An unloaded entry is skipped with an error while the remaining types still run.
                if (loader.IsLoaded == false)
                {
                    Log.Error("Rules", "Can't post process rule data for type '" + type + "', since the data has not been loaded.");
                    continue;
                }

                try
                {
                    //Casts the entry to its custom processor
                    var process = (IProcess)loader.LoadedData;
                    if (process != null)
                    {
                        process.PostProcess();
                    }
                    else
                    {
                        Log.Warn("Rules", "Processor was null. Recompile error?");
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Rules", "Failed to post process rule data. Encountered an exception in the entry's processor for type '" + loader.LoadedData.GetType() + "': " + e.Message + "\n\n" + e.StackTrace);
                }
            }
        }

        //Allows blocks of code to be executed in case implementing classes start breaking things
        public virtual bool Validate<TData>() where TData : class, IStorage
        {
            // Only checks that a loader was registered for TData, not whether its data is loaded.
            var missingFile = (_loaders.ContainsKey(typeof(TData)) == false);
            if (missingFile)
            {
                Log.Error("Rules", "No rule file for: " + typeof(TData));
                return false;
            }

            return true;
        }

        protected List<Type> LoadedTypes
        {
            get
            {
                if (_loadedTypes == null) { _loadedTypes = new List<Type>(); }
                return _loadedTypes;
            }
        }

        public bool HasLoadedRules
        {
            get { return _loadedTypes.IsNullOrEmpty() == false; }
        }

        public IEnumerable<Type> GetLoadedTypes()
        {
            Log.ErrorIf("Rules", LoadedTypes.Count == 0, "There are no loaded rules in " + GetType().Name);
            return LoadedTypes;
        }

        public string[] GetLoadedNames(Type type)
        {
            var collection = LoadRulesFromCache(type) as IStorageCollection;
            // Returns no names if the cache misses, because LoadRulesFromCache then
            // returns null.
            if (collection == null) { return new string[0]; }
            return collection.GetNames();
        }

        //Represents the rules or data loaded/generated
        //Requested by datamodel, resulting in deserialisation from storage (if set up) or internal referenced value
        //Does not actually load the ruleset
        public IEnumerable LoadRules<TData>(string subdirectory = null) where TData : class, IStorage
        {
            var dictionary = LoadDictionary<TData>(subdirectory);
            return dictionary;
        }

        public IEnumerable LoadRules(Type ruleType, string subdirectory = null)
        {
            var dictionary = LoadDictionary(ruleType, subdirectory);
            return dictionary;
        } 

        public IEnumerable LoadRulesFromCache(Type type)
        {
            try
            {
                // Returns cached data only when a loader exists for the type and reports it is
                // loaded.
                if (_loaders != null && _loaders.ContainsKey(type) && _loaders[type].IsLoaded == true)
                {
                    var loader = _loaders[type];
                    return loader.LoadedData as IEnumerable;
                }

                // On a miss the whole rule set is reloaded through the subclass, but this call
                // returns null whether or not that succeeds; only later calls can see the reloaded
                // data.
                if (LoadAllRules() == false)
                {
                    Log.ErrorOnce("Rules", "RuleFailed:" + type.Name, "Collection is not loaded '" + type + "' in GamesRules: " + GetType());
                }

                return null;
            }
            catch (Exception e)
            {
                //Error in as casting to enumerable or missaligned with actual storage
                string filename = RuleUtil.GetRuleFilename(type);
                Log.Error("Rules",
                    "Misaligned types: Failed to cast collection from source '" + filename +
                    "' for type: " + type + ". Exception was: " + e.Message + "\n\n" + e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Calls to this method are only compiled where the UNITY_EDITOR symbol is defined;
        /// elsewhere they are removed.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        public void Clear<TData>() where TData : class, IStorage
        {
            // May first deserialize TData's dictionary from storage just to empty it.
            var dictionary = this.LoadDictionary<TData>();
            if (dictionary == null) { return; }
            dictionary.Clear();

            LoadedTypes.Remove(typeof(TData));
        }

        #region Rule file paths

        //Used to get the rule 'collection' type
        internal virtual string GetRuleFilename<TData>() where TData : class, IStorage
        {
            var type = typeof(TData);

            if (_ruleFilenames == null)
            {
                _ruleFilenames = new Dictionary<Type, string>();
            }

            // Built once per type and then served from the static cache.
            if (_ruleFilenames.ContainsKey(type)) { return _ruleFilenames[type]; }

            var filename = RuleUtil.GetRuleFilename(typeof(TData));
            _ruleFilenames.Add(type, filename);
                
            return filename;
        }

        internal virtual string GetRuleFilepath<TData>(string subdirectory = null) where TData : class, IStorage
        {
            var type = typeof(TData);

            if (_ruleFilepaths == null)
            {
                _ruleFilepaths = new Dictionary<Type, string>();
            }

            if (_ruleFilepaths.ContainsKey(type)) { return _ruleFilepaths[type]; }


            var relativePath = GetFullRulePath<TData>(subdirectory);
            // Absolute editor path under Assets/Resources plus the format extension, e.g. a data
            // path "/p/Assets" and relative path "a/bx/M/F" give "/p/Assets/Resources/a/bx/M/F"
            // followed by the extension. Cached per type, so a different subdirectory on a later
            // call is ignored.
            var filepath = (UnityEngine.Application.dataPath + "/Resources/" + relativePath + RuleUtil.GetStorageFormatExtension(AbstractRules.StorageFormat));
            
            _ruleFilepaths.Add(type, filepath);

            return filepath;
        }

        //Allows for custom folder structures when reading rules from a bundle
        internal virtual string GetFullRulePath<TData>(string subdirectory = null) where TData : class, IStorage
        {
            try
            {
                var type = typeof(TData);

                if (_fullRulePaths == null)
                {
                    _fullRulePaths = new Dictionary<Type, string>();
                }

                if (_fullRulePaths.ContainsKey(type)) { return _fullRulePaths[type]; }

                 //RuleLocation is a subfolder combined with the rules
                var path = RuleLocation + subdirectory + "/" + GetRuleFolderPath<TData>();
                _fullRulePaths.Add(type, path);

                return path;
            }
            catch (Exception e)
            {
                //Error in as casting to enumerable or missaligned with actual storage
                Log.Error("Rules",
                    "Misaligned types: Failed to cast collection for the source '" + GetRuleFolderPath<TData>() +
                    "' for type: " + typeof(TData) + ". Exception was: " + e.Message + "\n\n" + e.StackTrace);
                // Failures are logged and turned into a null path.
                return null;
            }
        }

        //Use the path to the SO as the folder location
        internal virtual string GetRuleFolderPath<TData>() where TData : class, IStorage
        {
            var type = typeof(TData);
            return GetRuleFolderPath(type);
        }

        internal virtual string GetRuleFolderPath(Type ruletype)
        {
            if (_ruleFolderPaths == null)
            {
                _ruleFolderPaths = new Dictionary<Type, string>();
            }

            if (_ruleFolderPaths.ContainsKey(ruletype)) { return _ruleFolderPaths[ruletype]; }

            // Folder is the manager's class name plus the rule file name from RuleUtil. The cache
            // is static and keyed only by rule type, so if two manager classes ask for the same
            // type, both get the first asker's class name.
            var path = this.GetType().Name + "/" + RuleUtil.GetRuleFilename(ruletype);
            _ruleFolderPaths.Add(ruletype, path);
            return path;
        }

        #endregion

        #region Dictionaries

        //Converts a bunch of Things into a Dictionary stored as T. This process holds the instance of the Dictionary it
        //Can be instantiated at the start of the game and referenced for efficiency
        public StorageDictionary<TData> LoadDictionaryInEditor<TData>(string subdirectory = null) where TData : class, IStorage
        {
            throw new Exception("Editor only");
        }

        protected IEnumerable LoadDictionary(Type ruleType, string subdirectory = null)
        {
            // A null or empty subdirectory falls back to the shared setting.
            if (string.IsNullOrEmpty(subdirectory))
            {
                subdirectory = AbstractRules.Subdirectory;
            }

            try
            {
                // GetDictionaryData registers and loads the loader; the type is recorded in
                // LoadedTypes only when a loader comes back.
                var loader = GetDictionaryData(ruleType, AbstractRules.StorageFormat, AbstractRules.StorageLocationType, subdirectory);
                if (loader != null)
                {
                    if (LoadedTypes.Contains(ruleType) == false)
                    {
                        LoadedTypes.Add(ruleType);
                    }

                    // Returns the raw loaded data, or null if it isn't enumerable.
                    return loader.LoadedData as IEnumerable;
                }

                Log.Error("Rules", "No data could be deserialized for the rule");
                return null;
            }
            catch (Exception e)
            {
                // Activator.CreateInstance wraps constructor exceptions in
                // TargetInvocationException, so the inner exception holds the real cause.
                if (e.InnerException != null)
                {
                    Log.Error("Rules",
                        "Inner exception while deserializing rules collection '" + GetRuleFolderPath(ruleType) +
                        "' for type: " + ruleType.Name + ". Exception was: \n" + e.InnerException.Message + "\n\n" +
                        e.InnerException.StackTrace);
                }
                else
                {
                    Log.Error("Rules",
                        "Misaligned types: Failed to deserialize rule collection '" + GetRuleFolderPath(ruleType) +
                        "' for type: " + ruleType.Name +
                        ". Exception was: \n" + e.Message + "\n\n" + e.StackTrace);
                }

                return null;
            }
        }

        protected StorageDictionary<TData> LoadDictionary<TData>(string subdirectory = null) where TData : class, IStorage
        {
            if (_loaders == null) { _loaders = new Dictionary<Type, ILoader>(); }

            if (string.IsNullOrEmpty(subdirectory))
            {
                subdirectory = AbstractRules.Subdirectory;
            }

            var type = typeof (TData);

            // Only types carrying Model.DataModelAttribute directly (inherit is false) are loaded;
            // other types get an empty dictionary, not null.
            if (type.GetCustomAttributes(typeof(Model.DataModelAttribute), false).IsNullOrEmpty())
            {
                Log.Error("Rules", "Type " + type + " is not in the DataModel!");
                return new StorageDictionary<TData>();
            }

            try
            {
                if (_loaders.ContainsKey(type))
                {
                    // Reuses a registered loader without checking IsLoaded. Both the generic and
                    // the reflection path create DataLoader<StorageDictionary<TData>, TData>, so
                    // the cast holds for either.
                    var loader = (DataLoader<StorageDictionary<TData>, TData>) _loaders[type];
                    return loader.Data as StorageDictionary<TData>;
                }

                var newLoader = GetDictionaryData<TData>(AbstractRules.StorageFormat, AbstractRules.StorageLocationType, subdirectory);
                if (newLoader != null)
                {
                    if (LoadedTypes.Contains(type) == false)
                    {
                        LoadedTypes.Add(type);
                    }

                    if (_loaders.ContainsKey(type) == false)
                    {
                        _loaders.Add(type, newLoader);
                    }

                    return newLoader.Data as StorageDictionary<TData>;
                }

                Log.Error("Rules", "No data could be deserialized for the rule");
                // No loader gives an empty dictionary.
                return new StorageDictionary<TData>();

            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                {
                    Log.Error("Rules",
                                    "Inner exception while deserializing rules collection '" + GetRuleFolderPath<TData>() +
                                    "' for type: " + typeof(TData) + ". Exception was: \n" + e.InnerException.Message + "\n\n" +
                                    e.InnerException.StackTrace);
                }
                else
                {
                    Log.Error("Rules",
                                    "Misaligned types: Failed to deserialize rule collection '" + GetRuleFolderPath<TData>() +
                                    "' for type: " + typeof(TData) +
                                    ". Exception was: \n" + e.Message + "\n\n" + e.StackTrace);
                }

                // Exceptions give null rather than an empty dictionary, which is why GetKeys,
                // GetSortedKeys and GetValues check for null.
                return null;
            }
        }


        /// <summary>
        /// Loads TData on demand if needed; returns an empty array when loading threw.
        /// </summary>
        public virtual string[] GetKeys<TData>() where TData : class, IStorage
        {
            var dictionary = this.LoadDictionary<TData>();
            if (dictionary == null) { return new string[0]; }
            return dictionary.GetNames();
        }

        public virtual string[] GetSortedKeys<TData>() where TData : class, IStorage
        {
            var dictionary = this.LoadDictionary<TData>();
            if (dictionary == null) { return new string[0]; }
            return dictionary.GetSortedKeys();
        }

        public virtual TData[] GetValues<TData>() where TData : class, IStorage
        {
            var dictionary = this.LoadDictionary<TData>();
            if (dictionary == null) { return new TData[0]; }
            return dictionary.GetValues();
        }

        //Grouping of Saving and Loading

        protected virtual ILoader GetDictionaryData(Type ruleType, StorageFormat format, StorageLocationType location, string subdirectory = null)
        {
            if (string.IsNullOrEmpty(subdirectory))
            {
                subdirectory = Subdirectory;
            }
            var ruleFolder = this.GetRuleFolderPath(ruleType);

            Type type = ruleType;

            if (_loaders == null) { _loaders = new Dictionary<Type, ILoader>(); }

            if (_loaders.ContainsKey(type) == false)
            {
                ILoader loader = null;
                // Builds StorageDictionary<ruleType> and then
                // DataLoader<StorageDictionary<ruleType>, ruleType> at runtime. This is the same
                // loader type the generic overload creates, so both overloads share entries in
                // _loaders.
                var generic = typeof(StorageDictionary<>);
                var combinedType = generic.MakeGenericType(ruleType);

                var genericLoader = typeof(DataLoader<,>);
                var combinedLoader = genericLoader.MakeGenericType(combinedType, ruleType);

                // PersistentPath gets the bare subdirectory; other locations prefix RuleLocation,
                // matching the paths Save writes to.
                if (location == StorageLocationType.PersistentPath)
                    loader = (ILoader)Activator.CreateInstance(combinedLoader, ruleFolder, subdirectory);
                else loader = (ILoader)Activator.CreateInstance(combinedLoader, ruleFolder, RuleLocation + subdirectory);

                if (loader == null)
                {
                    throw new InvalidProgramException("Could not instantiate loader for: " + type);
                }

                // Registered before loading, so if Load below throws, the unloaded loader stays in
                // _loaders and is retried on the next call.
                _loaders.Add(type, loader);
            }

            var untypedLoader = _loaders[type];
            // Reloads when not loaded or when the data is missing; Process runs on the freshly
            // loaded collection once for each load.
            if (untypedLoader.IsLoaded == false || untypedLoader.LoadedData == null)
            {
                var collection = untypedLoader.Load(format, location);
                collection.Process();
            }

            return untypedLoader;
        }

        protected virtual DataLoader<StorageDictionary<TData>, TData> GetDictionaryData<TData>(StorageFormat format, StorageLocationType location, string subdirectory = null) where TData : class, IStorage
        {
            if (string.IsNullOrEmpty(subdirectory))
            {
                subdirectory = Subdirectory;
            }

            DataLoader<StorageDictionary<TData>, TData> loader;

            var ruleFolder = this.GetRuleFolderPath<TData>();
            Type type = typeof(TData);

            if (_loaders == null) { _loaders = new Dictionary<Type, ILoader>(); }

            if (_loaders.ContainsKey(type) == false)
            {
                // Same path split as the non-generic overload: a bare subdirectory for
                // PersistentPath, RuleLocation plus subdirectory otherwise.
                if (location == StorageLocationType.PersistentPath)
                    _loaders.Add(type, new DataLoader<StorageDictionary<TData>, TData>(ruleFolder, subdirectory));
                else _loaders.Add(type, new DataLoader<StorageDictionary<TData>, TData>(ruleFolder, RuleLocation + subdirectory));
            }

            loader = (DataLoader<StorageDictionary<TData>, TData>)_loaders[type];
            if (loader.IsLoaded == false || loader.Data == null)
            {
                // Load fills loader.Data, which is then processed; a loaded loader with data is
                // returned untouched.
                loader.Load(format, location);
                loader.Data.Process();
            }

            return loader;
        }
        #endregion

        #region Save
        /// <summary>
        /// Loads TData's dictionary from cache or storage and writes it with the shared storage
        /// format.
        /// </summary>
        public virtual bool Save<TData>(StorageFormat format, StorageLocationType location, string subdirectory) where TData : class, IStorage
        {
            if (string.IsNullOrEmpty(subdirectory))
            {
                subdirectory = Subdirectory;
            }

            var dictionary = this.LoadDictionary<TData>();
            return Save<StorageDictionary<TData>, TData>(dictionary, AbstractRules.StorageFormat, location, subdirectory);
        }

        public virtual bool SaveRules<TData>() where TData : class, IStorage
        {
            // Writing into Resources during play is refused; the check uses the shared location
            // setting.
            if (UnityEngine.Application.isPlaying && AbstractRules.StorageLocationType == StorageLocationType.Resource)
            {
                Log.Error("Rules", "Can't save the rules to resources while the game is running, this is dangerous!");
                return false;
            }

            var dictionary = this.LoadDictionary<TData>();

            // No subdirectory is passed, so the shared Subdirectory is used.
            return Save<StorageDictionary<TData>, TData>(dictionary, AbstractRules.StorageFormat, AbstractRules.StorageLocationType);
        }

        public virtual bool Save<TCollection, TData>(IStorageCollection<TData> data,
                            StorageFormat format, StorageLocationType location, string subdirectory = null) where TCollection : IStorageCollection<TData>, new()
                                                                                                            where TData : class, IStorage
        {
            // The guard tests the shared location setting, not the location argument.
            if (UnityEngine.Application.isPlaying && AbstractRules.StorageLocationType == StorageLocationType.Resource)
            {
                Log.Error("Rules", "Can't save the rules to resources while the game is running, this is dangerous!");
                return false;
            }

            if (string.IsNullOrEmpty(subdirectory))
            {
                subdirectory = Subdirectory;
            }

            var ruleFolder = this.GetRuleFolderPath<TData>();
            var relativePath = GetFullRulePath<TData>(subdirectory);
            // The serializer is picked by format from DataSerializationManager.
            var serializer = DataSerializationManager.Instance.GetSerializer(format);

            // PreProcess runs only outside play mode; an exception there returns false before
            // anything is written.
            if (UnityEngine.Application.isPlaying == false) // Only pre process while within the editor
            {
                try
                {
                    data.PreProcess();
                }
                catch (Exception e)
                {
                    Log.Error("Rules",
                        "Found issues when trying to export and preprocess rules for: '" + typeof(TData) +
                        "'. Exception was: " + e.Message + "\n\n" + e.StackTrace);
                    return false;
                }
            }

            // Uses the same path split as the loaders, so saved files land where GetDictionaryData
            // reads them; success means Serialize returned non-null.
            if (location == StorageLocationType.PersistentPath)
                return serializer.Serialize(data, ruleFolder, subdirectory, location) != null;
            return serializer.Serialize(data, ruleFolder, RuleLocation + subdirectory, location) != null;
        }
        #endregion


        /// <summary>
        /// Loads the rule collection dataset definition configuration for this rule manager
        /// </summary>
        public bool TryLoadRuleCollectionDatasetDefinition<TRuleCollection>(out RuleDatasetDefinition dataset, bool onlyLoadBundledRules = false)
          where TRuleCollection : IRuleManager
        {
            // E.g. FrameworkRules gives "RuleCollections/FrameworkRulesDatasetDefinition", a
            // TextAsset under Resources.
            var resourcesName = "RuleCollections/" + typeof(TRuleCollection).Name + "DatasetDefinition";
            try
            {
                var resource = UnityEngine.Resources.Load<UnityEngine.TextAsset>(resourcesName);
                // A missing or empty asset gives false and a null dataset.
                if (resource == null || string.IsNullOrEmpty(resource.text))
                {
                    Log.Error(resourcesName + " is null");
                    dataset = null;
                    return false;
                }

                dataset = Newtonsoft.Json.JsonConvert.DeserializeObject<RuleDatasetDefinition>(resource.text, JsonDotNetDataSerializer.DefaultSettings);
                // Bundled mode switches every definition to Resources and DontSave; RefreshID is
                // called after those fields change.
                if (onlyLoadBundledRules)
                {
                    foreach (var rulePair in dataset.Definitions)
                    {
                        var definition = rulePair.Value;
                        definition.DataModelMode = Model.DataModelMode.DontSave;
                        definition.Location = StorageLocationType.Resource;
                        definition.RefreshID();
                    }
                }

                foreach (var rulePair in dataset.Definitions)
                {
                    var definition = rulePair.Value;
                    // PlayerPref rules are forced to Save mode, with an error logged for each one
                    // changed. With bundled mode every location is already Resource, so this only
                    // applies otherwise.
                    if(definition.Location == StorageLocationType.PlayerPref && definition.DataModelMode != Model.DataModelMode.Save)
                    {
                        Log.Error("!!!!Expected rule to be saved for: " + definition.RuleType.Name + " " + definition.DataModelMode + " to " + definition.Location);
                        definition.DataModelMode = Model.DataModelMode.Save;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Any deserialization error gives false and a null dataset.
                Log.Error(resourcesName + " threw exception while deserialiszing " + resourcesName + ": " + e.Message + "\n" + e.StackTrace);
                dataset = null;
                return false;
            }
        }
    }
}
