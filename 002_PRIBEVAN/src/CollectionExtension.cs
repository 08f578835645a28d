using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Storage;

/// <summary>
/// Helpers for lists, arrays and dictionaries.
/// </summary>
public static class CollectionExtension
{
    /// <summary>
    /// True for a null collection or one without elements.
    /// </summary>
    public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
    {
        if (collection == null)
        {
            return true;
        }

        var counted = collection as ICollection<T>;
        if (counted != null)
        {
            return counted.Count == 0;
        }

        return !collection.Any();
    }

    /// <summary>
    /// True for a null sequence or one without elements.
    /// </summary>
    public static bool IsEnumerableNullOrEmpty(this IEnumerable collection)
    {
        if (collection == null)
        {
            return true;
        }

        var enumerator = collection.GetEnumerator();
        return !enumerator.MoveNext();
    }

    /// <summary>
    /// Adds the item unless the collection already holds it.
    /// </summary>
    public static void AddOrUpdate<T>(this ICollection<T> collection, T item)
    {
        if (!collection.Contains(item))
        {
            collection.Add(item);
        }
    }

    /// <summary>
    /// Sets the value of the key, adding the key when it is missing.
    /// </summary>
    public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        dictionary[key] = value;
    }

    /// <summary>
    /// Returns the value of the key, adding a new value first when the key is missing.
    /// </summary>
    public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : new()
    {
        TValue value;
        if (!dictionary.TryGetValue(key, out value))
        {
            value = new TValue();
            dictionary.Add(key, value);
        }
        return value;
    }

    /// <summary>
    /// True when the index lies inside the list.
    /// </summary>
    public static bool ExistsAt<T>(this IList<T> list, int index)
    {
        return list != null && index >= 0 && index < list.Count;
    }

    /// <summary>
    /// The index of the item in the list (compared with Equals), or -1.
    /// </summary>
    public static int FindIndex<T>(this List<T> list, object item)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (Equals(list[i], item))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The first element with the given name, or the default value when none has it.
    /// </summary>
    public static T FindNamed<T>(this IEnumerable<T> collection, string name, bool errorIfMissing = false) where T : INamed
    {
        if (collection != null)
        {
            foreach (var item in collection)
            {
                if (item != null && item.Name == name)
                {
                    return item;
                }
            }
        }

        Log.ErrorIf("Collection", errorIfMissing, "No entry named '" + name + "' of type " + typeof(T).Name);
        return default(T);
    }

    /// <summary>
    /// True when an element has the given name.
    /// </summary>
    public static bool ContainsNamed<T>(this IEnumerable<T> collection, string name) where T : INamed
    {
        return collection != null && collection.Any(item => item != null && item.Name == name);
    }

    /// <summary>
    /// The first element that is of the given type (or derives from it), or null.
    /// </summary>
    public static T FindFirstOfType<T>(this IEnumerable<T> collection, Type type) where T : class
    {
        foreach (var item in collection)
        {
            if (item != null && type.IsInstanceOfType(item))
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// The first element of the given category, or null.
    /// </summary>
    public static T FindByCategory<T>(this IEnumerable<T> collection, string category) where T : class, ICategory
    {
        foreach (var item in collection)
        {
            if (item != null && item.Category == category)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// The first elements of the array, at most maxSize of them.
    /// </summary>
    public static T[] LimitSize<T>(this T[] array, int maxSize)
    {
        if (array == null || array.Length <= maxSize)
        {
            return array;
        }
        return array.Take(maxSize).ToArray();
    }

    /// <summary>
    /// The elements written as strings.
    /// </summary>
    public static string[] ToStringArray<T>(this IEnumerable<T> collection)
    {
        return collection.Select(item => item == null ? string.Empty : item.ToString()).ToArray();
    }

    /// <summary>
    /// An element picked at random (UnityEngine.Random); the default value for an empty sequence.
    /// </summary>
    public static T RandomElement<T>(this IEnumerable<T> collection)
    {
        var list = collection as IList<T> ?? collection.ToList();
        if (list.Count == 0)
        {
            return default(T);
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
