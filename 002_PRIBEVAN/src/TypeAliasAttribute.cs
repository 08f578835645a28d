using System;

using UnityEngine;


/// <summary>
/// Base attribute usage for type aliases.
/// Not Conditional, as it simply records the type associated with a key.
/// </summary>
public class TypeAliasAttribute : System.Attribute
{
    /// <summary>
    /// Records an alias name on a type; the parameterless form leaves Alias null.
    /// </summary>
    public TypeAliasAttribute()
    {}

    public TypeAliasAttribute(string alias)
    {
        this.Alias = alias;
    }

    public string Alias { get; private set;}

}
