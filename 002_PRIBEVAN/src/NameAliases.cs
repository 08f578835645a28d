/*
 * Loads a two-way map between asset names and string aliases from a JSON text resource the first
 * time any static member touches the instance, then answers lookups in either direction. The
 * private constructor fills the map from Deserialize. Serialize writes the current map back to
 * indented JSON with the shared serializer settings. AddOrUpdate changes the in-memory map, and
 * only in editor builds.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Newtonsoft.Json;

using UnityEngine;

using PRIBEVAN;
using PRIBEVAN.Storage;


/// <summary>
/// A singleton-like class that allows so assets (prefabs, sprites, etc) can be referenced as a string. 
/// </summary>
public class NameAliases
{
    /// <summary>
    /// Resource path given to Resources.Load, so the JSON must sit in a Resources folder under this
    /// name, without its extension.
    /// </summary>
    public const string AliasFileName = "NameAliasList";


    private readonly BidirectionalDictionary<string, string> _namesToAliases = new BidirectionalDictionary<string, string>();
    private static NameAliases _instance;

    /// <summary>
    /// Clears before copying so the map holds exactly the deserialized pairs. An empty dictionary,
    /// from a missing file or a null parse result, leaves the map empty.
    /// </summary>
    private NameAliases()
    {
        var deserialized = Deserialize();

        _namesToAliases.Clear();
        foreach (var kvp in deserialized)
        {
            _namesToAliases.Add(kvp.Key, kvp.Value);
        }
    }

    /// <summary>
    /// Created on first access, so the resource is read only once. Later changes to the file are
    /// not picked up by this instance.
    /// </summary>
    private static NameAliases Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NameAliases();
                return _instance;
            }
            return _instance;
        }
    }

    public static string[] GetNames()
    {
        return Instance._namesToAliases.Keys.ToArray();
    }

    public static string[] GetAliases()
    {
        return Instance._namesToAliases.Values.ToArray();
    }

    /// <summary>
    /// Deserialize name aliases file resource.
    /// </summary>
    /// <returns></returns>
    public static Dictionary<string, string> Deserialize()
    {
        var resource = Resources.Load<TextAsset>(AliasFileName);

        if (resource == null)
        {
            Log.Error("Names", "No alias file at location: " + AliasFileName);
            return new Dictionary<string, string>();
        }

        var aliases = JsonConvert.DeserializeObject<Dictionary<string, string>>(resource.text, JsonDotNetDataSerializer.DefaultSettings);

        if (aliases == null)
            return new Dictionary<string, string>();
        return aliases;
    }

    /// <summary>
    /// Serialize.
    /// </summary>
    /// <returns></returns>
    public static string Serialize()
    {
        var json = JsonConvert.SerializeObject(Instance._namesToAliases.GetCopy(), Formatting.Indented, JsonDotNetDataSerializer.DefaultSettings);
        return json;
    }
    
    /// <summary>
    /// Calls to this method are compiled away unless UNITY_EDITOR is defined, so player builds
    /// never change the map.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void AddOrUpdate(string name, string alias)
    {
        Instance._namesToAliases.AddOrUpdate(name, alias);
    }
       
    public static bool TryGetName(string alias, out string name)
    {
        if (Instance._namesToAliases.TryGetBySecond(alias, out name))
        {
            return true;
        }

        return false;

    }

    public static bool TryGetAlias(string name, out string alias)
    {
        if (Instance._namesToAliases.TryGetByFirst(name, out alias))
        {
            return true;
        }

        return false;
    }
}
