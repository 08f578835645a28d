/*
 * Keeps a lazily created store of named GameProperty values, one per subclass, held in the
 * StorageDictionary<GameProperty> that LoadDictionary returns on each access. The static helpers
 * (Get, Set, Add, Toggle, Register, Link, Evaluate) all go through Instance to private instance
 * methods. Those methods look a property up by name and, when it is absent, either give up or
 * build a new one and insert it only if it reports a value. Loading and saving swap in the rule
 * definition for the requested data type, do the work, then put the previous definition back.
 */
using System;
using System.Diagnostics;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Partner;
using UnityEngine;
using UnityEngine.Events;

namespace PRIBEVAN
{
    /// <summary>
    /// The self-referencing constraint makes TPropertyManager the concrete subclass, so each
    /// subclass gets its own static _instance and dictionary; new() is what lets Instance construct
    /// it.
    /// </summary>
    public abstract class AbstractGameProperties<TPropertyManager> : AbstractRules, IInitialise where TPropertyManager : AbstractGameProperties<TPropertyManager>, IRuleManager, new()
    {
	    protected AbstractGameProperties()
	    {
	    }
	
	    /// <summary>
	    /// Static fields in a generic class exist once per closed type, so GlobalProperties and
	    /// InternalProperties never share this field.
	    /// </summary>
	    private static TPropertyManager _instance;
	    public static TPropertyManager Instance
	    {
		    get
		    {
			    if (_instance != null)
			    {
				    return _instance;
			    }
			
			    // First access constructs the instance and runs Initialise before returning it, so
			    // callers never receive an uninitialised object.
			    _instance = new TPropertyManager();
			    _instance.Initialise();
			
			    return _instance;
		    }
	    }

	    protected override void OnClear()
	    {
		    //Need to call this on quit to ensure no stale data pointers from a prior application's instantiation 
		    _loaders = null;
            // Going through Instance here creates and initialises an instance if none exists yet.
            Instance.LoadedTypes.Clear();
	    }

	    public sealed override bool SaveAllRules()
	    {
		    RuleDatasetDefinition definition;
		    // If the dataset definition lookup fails, the && short-circuits and false is returned
		    // without attempting to save.
		    return TryLoadRuleCollectionDatasetDefinition<TPropertyManager>(out definition, false) && SaveAllRules(definition);
	    }

	    public sealed override bool LoadAllRules()
	    {
		    RuleDatasetDefinition definition;
		    // Same lookup as SaveAllRules but with true as the flag; a failed lookup returns false
		    // and loads nothing.
		    return TryLoadRuleCollectionDatasetDefinition<TPropertyManager>(out definition, true) && LoadAllRules(definition);
	    }

	    public override bool LoadAllRules(RuleDatasetDefinition ruleDataset)
	    {
		    // Clearing first stops entries from an earlier load surviving; PostProcess still runs
		    // when loading fails, and the load result is what gets returned.
		    Clear();
			bool success = LoadFrom<GameProperty>(ruleDataset);
		    PostProcess();			
		    return success;
	    }

	    /// <summary>
	    /// Definitions is keyed by System.Type, so TData must match a registered type exactly; a
	    /// dataset with no definitions or no entry for TData returns false.
	    /// </summary>
	    public bool SaveTo<TData>(RuleDatasetDefinition ruleDataset) where TData : class, IStorage
	    {
		    bool success = false;

            System.Type type = typeof(TData);
		    if (!ruleDataset.HasDefinitions)
		    {
			    Log.Error("Rules", "Ruledataset did not have ANY defintiions. Cant save: " + ruleDataset.StorageID);
                return false;
            }

            if (ruleDataset.Definitions.ContainsKey(type))
		    {
                RuleDefinition definition = ruleDataset.Definitions[type];

                //if the verions being saved is embedded, then we dont want to save it
                //this also prevents errors trying to save a resource at runtime
			    if (Application.isPlaying)
			    {
					//never write in embedded mode
                    if (definition.DataModelMode == Model.DataModelMode.DontSave)
                    {
                        return true; //return a success here on purpose, since this is the desired behaviour                    
                    }

                    if (definition.Location == StorageLocationType.Resource)
                    {
                        Log.Error("Rules", "Will not save rules to the resources file at runtime.");
                        return false;
                    }						
			    }
			
			    // The active definition is swapped only for the duration of SaveRules so the save
			    // targets TData's location, then restored.
			    RuleDatasetDefinition oldRuleSet = GetDefinition();
			    SetDefinition(definition);
			    success = SaveRules<TData>();
			    SetDefinition(oldRuleSet);
		    }
            else
            {
		        // Suggests the nearest registered type name to help spot a misnamed or
		        // unregistered data type.
		        Log.Error("Rule " + type.Name + " did not have a rule definition, closest was: " + RuleUtil.FindClosestMatch(type.Name, ruleDataset.Definitions.Keys.ToList().ToStringArray()));
            }
		    return success;
	    }

	    /// <summary>
	    /// Returns true only when a definition exists for TData and LoadDictionary yields a
	    /// non-null dictionary.
	    /// </summary>
	    public bool LoadFrom<TData>(RuleDatasetDefinition ruleDataset) where TData : class, IStorage
	    {
		    bool success = false;
            System.Type type = typeof(TData);
            if (ruleDataset.HasDefinitions && ruleDataset.Definitions.ContainsKey(type))
		    {				
                RuleDefinition definition = ruleDataset.Definitions[type];
			    RuleDatasetDefinition oldRuleSet = GetDefinition();
			    SetDefinition(definition);
			    success = LoadDictionary<TData>(definition.Subdirectory) != null;
                SetDefinition(oldRuleSet);
		    }
            else
            {
			    // Without a definition the data is still loaded from the current Subdirectory, but
			    // the method reports false regardless.
			    Log.Error("There is not definition for: " + typeof(TData) + " loading anyway without location");
			    LoadDictionary<TData>(Subdirectory);
            }
		    return success;
	    }

        /// <summary>
        /// Returns null both for an empty name and for a name not in the store.
        /// </summary>
        public GameProperty GetGameProperty(string name, bool errorIfMissing = false)
        {
            GameProperty property;
            if (TryGetGameProperty(name, out property, errorIfMissing))
            {
                return property;
            }
            return null;
        }

        public GameProperty this[string name]
        {
            get
            {
                // The indexer asks for errors, but TryGetGameProperty only logs for an empty name;
                // an unknown key just yields null.
                return GetGameProperty(name, true);
            }
        }
        /// <summary>
        /// Static, so it always reads Instance's dictionary; errorIfMissing affects only the
        /// empty-name log, never the missing-key path.
        /// </summary>
        public static bool TryGetGameProperty(string name, out GameProperty property, bool errorIfMissing = false)
        {
            if (string.IsNullOrEmpty(name))
            {
                Log.ErrorIf("Property", errorIfMissing, "Could not get property because the name was null");
                property = null;
                return false;
            }

            StorageDictionary<GameProperty> data = Instance.LoadDictionary<GameProperty>();

            if (!data.ContainsKey(name))
            {
                property = null;
                return false;
            }
            property = data[name];
            return true;
        }

        /// <summary>
        /// With Conditional, calls and their argument evaluation vanish from builds where
        /// UNITY_EDITOR is not defined.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        public void AddPropertyMonitor(string name, Predicate<GameProperty> propertyMonitor = null)
        {
            GameProperty property;
            if (TryGetGameProperty(name, out property, true))
            {
                property.AddMonitor(propertyMonitor);
            }
        }

        /// <summary>
        /// Unknown names are ignored; no property is created just to hold the observer.
        /// </summary>
        public static void Register(string name, UnityAction<GameProperty> onChangedObserver)
        {
            GameProperty property;
            if (TryGetGameProperty(name, out property, true))
            {
                property.Register(onChangedObserver);
            }
        }

        /// <summary>
        /// Mirrors Register: a name not in the store does nothing.
        /// </summary>
        public static void Deregister(string name, UnityAction<GameProperty> onChangedObserver)
        {
            GameProperty property;
            if (TryGetGameProperty(name, out property, true))
            {
                property.Deregister(onChangedObserver);
            }
        }

        public static bool Link(string name, WeakReference reference)
        {
            GameProperty property;
            if (TryGetGameProperty(name, out property, true))
            {
                // Any exception from GameProperty.Link is logged and swallowed, so the caller sees
                // false rather than a throw.
                try
                {
                    return property.Link(reference);
                }
                catch (Exception ex)
                {
                    Log.Error("Property", "Failed to link to property " + property + " - Caught unexpected exception. Check first for type mismatch with null target? Exception follows: " + ex.Message + "\n\n" + ex.StackTrace);
                }
            }
            return false;
        }

        public static string[] GetKeys()
        {
            return Instance.Keys;
        }

        public string[] Keys
        {
            get
            {
                // The dictionary is fetched on every read, so the returned names reflect entries
                // added since the last call.
                StorageDictionary<GameProperty> data = Instance.LoadDictionary<GameProperty>();
                return data.GetNames();
            }
        }

        public static bool Evaluate(string name, IGamePropertyCondition condition)
        {
            return Instance.EvaluateCondition(name, condition);
        }

        public bool EvaluateCondition(string name, IGamePropertyCondition condition)
        {
            GameProperty property;
            // A missing property returns false, which callers cannot tell apart from a condition
            // that evaluated false.
            if (TryGetGameProperty(name, out property, true))
            {
                return property.Evaluate(condition);
            }
            return false;
        }

        /// <summary>
        /// A read that can write: GetValue inserts a new property built from defaultValue when the
        /// name is absent.
        /// </summary>
        public static T Get<T>(string name, T defaultValue = default(T))
        {
            return Instance.GetValue(name, defaultValue);
        }

        [Conditional("UNITY_EDITOR")]
        public static void LogMissingPropertyError(string ruleName, bool errorOnce = false)
        {
            string fileName = RuleUtil.GetRuleFilename<GameProperty>();
            string closestMatch = RuleUtil.FindClosestMatch(ruleName, Instance.Keys);
            // Lists the sorted keys through LimitSize(50), or flags that the store has no keys at
            // all.
            string propertyNames = Instance.Keys.Length == 0 ? ". <b>No keys!</b>" : ". Valid rule keys follow:\n" + string.Join("\n", Instance.GetSortedKeys<GameProperty>().LimitSize(50));
            string closestMatchError = !string.IsNullOrEmpty(closestMatch)
                ? ". Closest Match was <b>" + closestMatch + "</b>"
                : string.Empty;

            if (!errorOnce)
            {
                Log.Error("Rules", "Rule <b>" + ruleName + "</b> does not exist in file: <i>" + fileName + "</i>" + closestMatchError + propertyNames);
            }
            else
            {
                // The ErrorOnce key joins the type name and rule name, e.g.
                // GameProperty.MissingRule:Speed, so repeats are keyed per rule name.
                Log.ErrorOnce("Rules", typeof (GameProperty).Name + ".MissingRule:" + ruleName, "Rule <b>" + ruleName + "</b> does not exist in file: <i>" + fileName + "</i>" + closestMatchError + propertyNames);
            }
        }

        private T GetValue<T>(string name, T defaultValue = default(T))
        {
            if (string.IsNullOrEmpty(name))
            {
                Log.Error("Property", "Could not get property because the name was null");
                // An empty name yields default(T), not the caller's defaultValue.
                return default(T);
            }

            StorageDictionary<GameProperty> data = Instance.LoadDictionary<GameProperty>();

            if (data.ContainsKey(name))
            {
                return data[name].Get<T>();
            }
            else
            {
                // Example: Get("Lives", 3) on an empty store builds Lives from 3; if it reports
                // IsSet, it is inserted and 3 returned, and later reads find the stored entry.
                GameProperty property = new GameProperty(name, defaultValue);
                if (!property.IsSet())
                {
                    // When defaultValue leaves the property unset, default(T) comes back and
                    // nothing is inserted.
                    return default(T);
                }

                data.Add(name, property);
                return property.Get<T>();
                
            }
        }

        public static void Add(IGameProperty other, bool force)
        {
            Instance.AddValue(other, force);
        }
        public static void Add(IGameProperty other)
        {
            Instance.AddValue(other, false);
        }
        public static void Add<T>(string name, T value, bool force)
        {
            Instance.AddValue(name, value, force);
        }
        public static void Add<T>(string name, T value)
        {
            Instance.AddValue(name, value, false);
        }
        /// <summary>
        /// An existing property combines the value through its own Add(value, force); a new one is
        /// inserted only when IsSet() holds, using the no-argument check unlike SetValue.
        /// </summary>
        private void AddValue<T>(string name, T value, bool force = false)
        {
            if (string.IsNullOrEmpty(name))
            {
                Log.Error("Property", "Could not set property because the name was null");
                return;
            }

            StorageDictionary<GameProperty> data = Instance.LoadDictionary<GameProperty>();

            if (data.ContainsKey(name))
            {
                // Which value results depends on GameProperty.Add; this method only routes to it.
                data[name].Add(value, force);
            }
            else
            {
                GameProperty property = new GameProperty(name, value);
                if (!property.IsSet())
                {
                    return;
                }

                data.Add(name, property);
            }
        }
        /// <summary>
        /// The passed object itself goes into the dictionary via a cast, so other must actually be
        /// a GameProperty or the cast throws InvalidCastException.
        /// </summary>
        private void AddValue(IGameProperty other, bool force = false)
        {
            if (string.IsNullOrEmpty(other.Name))
            {
                Log.Error("Property", "Could not set property because the name was null");
                return;
            }

            StorageDictionary<GameProperty> data = Instance.LoadDictionary<GameProperty>();

            if (data.ContainsKey(other.Name))
            {
                // For an existing entry the other property's value is added.
                data[other.Name].Add(other.Value, force);
                return;
            }
            // Uses IsSet(true), the same check the Set paths use, whereas the generic AddValue
            // calls IsSet().
            if(!other.IsSet(true))
            {
                return;
            }
            data.Add(other.Name, (GameProperty)other);         
        }

        public static void Set(IGameProperty other, bool force)
        {
            Instance.SetValue(other, force);
        }
        public static void Set(IGameProperty other)
        {
            Instance.SetValue(other);
        }
        public static void Set<T>(string name, string niceName, T value, bool force)
        {
            Instance.SetValue(name, niceName, value, force);
        }
        public static void Set<T>(string name, T value, bool force)
        {
            Instance.SetValue(name, value, force);
        }
        public static void Set<T>(string name, T value)
        {
            Instance.SetValue(name, value);
        }
        /// <summary>
        /// Existing entries are overwritten through Set(value, force); a missing name gets a new
        /// property inserted only when IsSet(true) holds, and silently nothing otherwise.
        /// </summary>
        private void SetValue<T>(string name, T value, bool force = false)
        {
            if (string.IsNullOrEmpty(name))
            {
                Log.Error("Property", "Could not set property because the name was null");
                return;
            }

            StorageDictionary<GameProperty> data = Instance.LoadDictionary<GameProperty>();

            if (data.ContainsKey(name))
            {
                data[name].Set(value, force);
                return;
            }

            GameProperty property = new GameProperty(name, value);
            if (!property.IsSet(true))
            {
                return;
            }
            data.Add(name, property);
        }
        private void SetValue<T>(string name, string niceName, T value, bool force = false)
        {
            if (string.IsNullOrEmpty(name))
            {
                Log.Error("Property", "Could not set property because the name was null");
                return;
            }

            StorageDictionary<GameProperty> data = Instance.LoadDictionary<GameProperty>();

            if (data.ContainsKey(name))
            {
                data[name].Set(value, force);
                return;
            }

            GameProperty property = new GameProperty(name, value);
            if (!property.IsSet(true))
            {
                return;
            }
            // NiceName is applied only when the property is created here; for an existing entry
            // the niceName argument is ignored.
            property.NiceName = niceName;
            data.Add(name, property);
        }
        private void SetValue(IGameProperty other, bool force = false)
        {
            if (string.IsNullOrEmpty(other.Name))
            {
                Log.Error("Property", "Could not set property because the name was null");
                return;
            }

            StorageDictionary<GameProperty> data = Instance.LoadDictionary<GameProperty>();

            if (data.ContainsKey(other.Name))
            {
                // Hands the whole other property to Set, not just its value, so GameProperty
                // decides what is copied across.
                data[other.Name].Set(other, force);
            }
            else
            {
                // Unlike the generic overload, an unset incoming property is logged as an error
                // before returning.
                if (!other.IsSet(true))
                {
                    Log.Error("Property", "Other property is not set: " + other);
                    return;
                }

                data.Add(other.Name, (GameProperty)other);
            }
        }

        public static void Toggle(string name, bool force)
        {
            Instance.ToggleValue(name, force);
        }
        public static void Toggle(string name)
        {
            Instance.ToggleValue(name);
        }
        private void ToggleValue(string name, bool force = false)
        {
            if (string.IsNullOrEmpty(name))
            {
                Log.Error("Property", "Could not toggle property because the name was null");
                return;
            }

            StorageDictionary<GameProperty> data = Instance.LoadDictionary<GameProperty>();

            if (data.ContainsKey(name))
            {
                if (!data[name].Toggle(force))
                {
                    Log.Error("Property", "Unexpected error while toggling property");
                }
            }
            else
            {
                // A name not yet stored is created as true, so the first Toggle of an unknown name
                // yields true and force plays no part.
                GameProperty property = new GameProperty(name, true);
                data.Add(name, property);
            }
        }

        public static bool Contains(string name)
        {

            if (string.IsNullOrEmpty(name))
            {
                Log.Error("Property", "Property was invalid, name was null");
                return false;
            }

            StorageDictionary<GameProperty> data = Instance.LoadDictionary<GameProperty>();

            // Behaves the same as Has: empty name logs and returns false, otherwise a key lookup.
            return data.ContainsKey(name);
        }
        public static bool Contains(GameProperty property)
        {
            if (property == null)
            {
                Log.Error("Property", "Property instance was invalid, property value was null");
                return false;
            }

            StorageDictionary<GameProperty> data = Instance.LoadDictionary<GameProperty>();

            // Searches by value rather than key, so the result depends on GameProperty's equality,
            // not on its name.
            if (!data.ContainsValue(property))
            {
                return false;
            }
            return true;
        }
        public static GameProperty Parse(string name, string value)
        {
            return Instance.ParseValue(name, value);
        }
        /// <summary>
        /// Null comes back for an empty name, an unknown name, or when ParseValueToPresetType
        /// rejects the text for the property's existing type.
        /// </summary>
        public GameProperty ParseValue(string name, string value)
        {
            if (string.IsNullOrEmpty(name))
            {
                Log.Error("Property", "Could not get property because the name was null");
                return null;
            }

            StorageDictionary<GameProperty> data = LoadDictionary<GameProperty>();

            if (!data.ContainsKey(name))
            {
                return null;
            }
            GameProperty property = data[name];

            if (property.ParseValueToPresetType(value))
            {
                return property;
            }
            return null;
        }

        public static bool Has(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                Log.Error("Property", "Property name was null");
                return false;
            }

            StorageDictionary<GameProperty> data = Instance.LoadDictionary<GameProperty>();
            return data.ContainsKey(name);
        }

        protected override void Initialise()
        {
            // Initialised is set before OnInitialise so overrides already see the flag as true.
            Initialised = true;

            OnInitialise();
        }
        public static void PulseAllListeners()
        {
            Instance.PulseAll();
        }
        protected virtual void PulseAll()
        {
            StorageDictionary<GameProperty> loadDictionary = Instance.LoadDictionary<GameProperty>();

            // Pulsing works on an array snapshot so listeners that add or remove properties do not
            // disturb the loop.
            GameProperty[] loadedGameProps = loadDictionary.Values.ToArray();
            for (int index = 0, length = loadedGameProps.Length; index < length; index++)
            {
                GameProperty loadedGameProp = loadedGameProps[index];
                try
                {
                    loadedGameProp.PulseListeners();
                }
                catch (Exception ex)
                {
                    // One property's listener failure is logged and the loop carries on with the
                    // remaining properties.
                    Log.Error("Properties", "Caught error when pulsing property '" + loadedGameProp.Name + "' changed listeners, skipping onto the next property: " + ex);
                }
            }
        }

        public void DeregisterAll()
        {
            StorageDictionary<GameProperty> loadDictionary = Instance.LoadDictionary<GameProperty>();
     
            // Same snapshot-and-continue pattern as PulseAll, applied to removing each property's
            // observers.
            GameProperty[] loadedGameProps = loadDictionary.Values.ToArray();
            for (int index = 0, length = loadedGameProps.Length; index < length; index++)
            {
                GameProperty loadedGameProp = loadedGameProps[index];
                try
                {
                    loadedGameProp.DeregisterAll();
                }
                catch (Exception ex)
                {
                    Log.Error("Properties", "Caught error when pulsing property '" + loadedGameProp.Name + "' changed listeners, skipping onto the next property: " + ex);
                }
            }
        }
    }
}
