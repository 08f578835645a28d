/*
 * Keeps a two-way map between alias strings and .NET types, loaded on first use from a JSON text
 * resource and held in two dictionaries. Alias lookups ignore case, while type lookups use the
 * type itself. Editor-only Add calls change both maps, and GetDictionary serializes the
 * alias-to-type side.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Newtonsoft.Json;

using UnityEngine;

using PRIBEVAN;
using PRIBEVAN.Storage;


public class TypeAlias
{
    public const string TypeAliasFileName = "TypeAliasList";

    private readonly Dictionary<string, Type> _nameToType;
    private readonly Dictionary<Type, string> _typeToName;

    private static TypeAlias _instance;

    private TypeAlias ()
    {
        // OrdinalIgnoreCase means "Hero" and "hero" count as one alias.
        _nameToType = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        _typeToName = new Dictionary<Type, string>();

        var resource = Resources.Load<TextAsset>(TypeAliasFileName);
        // A missing resource leaves both maps empty, without logging.
        if (resource == null)
        {
            return;
        }

        var deserialized = JsonConvert.DeserializeObject<Dictionary<string, Type>>(resource.text, JsonDotNetDataSerializer.DefaultSettings);

        _nameToType.Clear();
        _typeToName.Clear();
        // Dictionary.Add throws on duplicates, so each alias (ignoring case) and each type may
        // occur only once in the file.
        foreach (var kvp in deserialized)
        {
            _nameToType.Add(kvp.Key, kvp.Value);
            _typeToName.Add(kvp.Value, kvp.Key);
        }
    }

    private static TypeAlias Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TypeAlias();
                return _instance;
            }
            return _instance;
        }
    }

    public static string[] GetAll()
    {
        return Instance._nameToType.Keys.ToArray();
    }

    public static string GetDictionary()
    {
        return JsonConvert.SerializeObject(Instance._nameToType, Formatting.Indented, JsonDotNetDataSerializer.DefaultSettings); ;
    }

    [Conditional("UNITY_EDITOR")]
    public static void Add<T>(string alias)
    {
        
    }
    
    /// <summary>
    /// Calls are compiled in only when UNITY_EDITOR is defined; the method updates both directions.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void Add(string alias, Type type)
    {       
        Instance._nameToType.AddOrUpdate(alias, type);
        Instance._typeToName.AddOrUpdate(type, alias);
    }

    /// <summary>
    /// A missing type yields false with an empty string rather than null.
    /// </summary>
    public static bool TryGetAlias(Type type, out string alias)
    {
        if (!Instance._typeToName.ContainsKey(type))
        {
            alias = string.Empty;
            return false;
        }
        
        alias = Instance._typeToName[type];
        return true;
    }

    public static bool TryGetType(string alias, out Type type)
    {
        if (!Instance._nameToType.ContainsKey(alias))
        {
            type = null;
            return false;
        }

        type = Instance._nameToType[alias];
        return true;
    }
}
