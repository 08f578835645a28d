using System;
using System.Collections.Generic;

/// <summary>
/// Array and list helpers used by the game's macros, spawning and console (the general ones live
/// in CollectionExtension).
/// </summary>
public static class ListExtensions
{
    /// <summary>
    /// The elements from the index on, as a new array; empty when the index is past the end.
    /// </summary>
    public static T[] TakeFrom<T>(this T[] array, int index)
    {
        if (index >= array.Length) return new T[0];
        T[] rest = new T[array.Length - index];
        Array.Copy(array, index, rest, 0, rest.Length);
        return rest;
    }

    /// <summary>
    /// An element picked at random; the default value for an empty list.
    /// </summary>
    public static T Random<T>(this IList<T> list)
    {
        return list.RandomElement();
    }

    /// <summary>
    /// The largest value the selector gives over the elements; 0 for an empty sequence.
    /// </summary>
    public static int FindMax<T>(this IEnumerable<T> collection, Func<T, int> selector)
    {
        int max = 0;
        bool first = true;
        foreach (T item in collection)
        {
            int value = selector(item);
            if (first || value > max) max = value;
            first = false;
        }
        return max;
    }
}
