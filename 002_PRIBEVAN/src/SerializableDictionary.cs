using System;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// Usage: inject a name-value pair into the dictionary.
/// Usually used when inefficient caching techniques are about to be used.
/// </summary>
/// <typeparam name="TKey">Type of name.</typeparam>
/// <typeparam name="TValue">The object in engine.</typeparam>
[Serializable]
public abstract class DictionaryContent<TKey, TValue> where TValue : class
{

    /// <summary>Name.</summary>
    public TKey key;

    /// <summary>Pointer to the object.</summary>
    public TValue value;

    /// <summary>
    /// Constructor.
    /// </summary>
    public DictionaryContent(TKey key, TValue value)
    {
        // Plain name and value pair; no check is done on either.
        this.key = key;
        this.value = value;
    }
}

/// <summary>
/// Seriailzable dictionary providing name caching for the Unity Editor. 
/// </summary>
/// <typeparam name="TKey"> Type of dictionary name.</typeparam>
/// <typeparam name="TValue">Type of dictionary value</typeparam>
[Serializable]
public abstract class SerializableDictionary<TKey, TValue> where TValue : class
{

    /// <summary>List of dictionary key names.</summary>
    [SerializeField]
    protected List<TKey> keys = new List<TKey>();

    /// <summary>List of dictionary key values.</summary>
    [SerializeField]
    protected List<TValue> values = new List<TValue>();


    /// <summary>
    /// Keeps parallel key and value lists because Unity cannot serialize a Dictionary.
    /// </summary>
    public SerializableDictionary()
    {}

    public SerializableDictionary(params DictionaryContent<TKey, TValue>[] contents)
    {
        foreach (var content in contents)
        {
            Add(content.key, content.value);
        }
    }

    /// <summary>
    /// Search for a name-value pair by name.
    /// </summary>
    /// <param name="key">Name.</param>
    /// <returns>
    /// The name-value associated with the name.
    /// </returns>
    public TValue Get(TKey key)
    {
        int index = GetIndex(key);

        if (index < 0)
        {
            return null;
        }

        return values[index];
    }

    
    /// <summary>
    /// Returns the live list, so changes by callers alter the dictionary itself.
    /// </summary>
    public List<TValue> GetValues()
    {
        return values;
    }

    /// <summary>
    /// Adds a name-value pair to the dictionary.
    /// </summary>
    /// <param name="key">Name.</param>
    /// <param name="value">Object.</param>
    /// <returns>The value.</returns>
    public TValue Add(TKey key, TValue value)
    {
        // Does not check for an existing key; a duplicate is appended and Get then finds only the
        // first.
        keys.Add(key);
        values.Add(value);
        return value;
    }

    /// <summary>
    /// Remove a name-value pair from the dictionary.
    /// </summary>
    /// <param name="key">Search for a name-value pair via name.</param>
    /// <returns>
    /// Whether or not the explicit name-value pair was removed.
    /// </returns>
    public bool Remove(TKey key)
    {
        int index = GetIndex(key);
        if (index < 0)
        {
            return false;
        }

        // Removes by index so the key and value lists stay in step.
        keys.RemoveAt(index);
        values.RemoveAt(index);

        return true;
    }

    /// <summary>
    /// Size of dictionary.
    /// </summary>
    public int Count { get { return keys.Count; } }

    /// <summary>
    /// Remove all the name-value pairs from the dictionary.
    /// </summary>
    public void Clear()
    {
        this.values.Clear();
        this.keys.Clear();
    }

    private int GetIndex(TKey key)
    {
        // Linear search, so lookups cost O(n).
        return keys.IndexOf(key);
    }
}
