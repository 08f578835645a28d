using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for walking and building the GameObject hierarchy.
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// The object itself followed by its children; all descendants when recursive, else only the
    /// direct children. Inactive children are skipped unless includeInactive.
    /// </summary>
    public static List<GameObject> GetSelfAndChildren(this GameObject gameObject, bool includeInactive = false, bool recursive = true)
    {
        var result = new List<GameObject>();
        result.Add(gameObject);
        AddChildren(gameObject.transform, result, includeInactive, recursive);
        return result;
    }

    private static void AddChildren(Transform parent, List<GameObject> result, bool includeInactive, bool recursive)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject child = parent.GetChild(i).gameObject;
            if (!includeInactive && !child.activeInHierarchy)
            {
                continue;
            }

            result.Add(child);
            if (recursive)
            {
                AddChildren(child.transform, result, includeInactive, true);
            }
        }
    }

    /// <summary>
    /// The direct children of the object.
    /// </summary>
    public static List<GameObject> GetChildren(this GameObject gameObject)
    {
        var result = new List<GameObject>();
        Transform parent = gameObject.transform;
        for (int i = 0; i < parent.childCount; i++)
        {
            result.Add(parent.GetChild(i).gameObject);
        }
        return result;
    }

    /// <summary>
    /// The first component of type T on a direct child (not on the object itself), or null.
    /// </summary>
    public static T GetComponentInDirectChildren<T>(this GameObject gameObject, bool includeInactive) where T : Component
    {
        Transform parent = gameObject.transform;
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject child = parent.GetChild(i).gameObject;
            if (!includeInactive && !child.activeInHierarchy)
            {
                continue;
            }

            T component = child.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
        }
        return null;
    }

    /// <summary>
    /// Creates a new, empty child object with the given name.
    /// </summary>
    public static GameObject AppendChild(this GameObject gameObject, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(gameObject.transform, false);
        return child;
    }
}
