using UnityEngine;

/// <summary>
/// Hierarchy and size helpers for Transform and RectTransform.
/// </summary>
public static class TransformExtensions
{
    /// <summary>
    /// The nearest ancestor (not the transform itself) with the given name, or null.
    /// </summary>
    public static Transform FindParent(this Transform transform, string name)
    {
        for (Transform parent = transform.parent; parent != null; parent = parent.parent)
        {
            if (parent.name == name) return parent;
        }
        return null;
    }

    /// <summary>
    /// Loads the prefab at the Resources path and instantiates it under this transform.
    /// </summary>
    public static Transform InstantiatePrefab(this Transform parent, string prefabPath)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabPath);
        if (prefab == null)
        {
            Debug.LogError("Unable to load prefab " + prefabPath);
            return null;
        }
        return Object.Instantiate(prefab, parent).transform;
    }

    /// <summary>
    /// Moves the rect under a new parent, keeping its local layout (not its world position).
    /// </summary>
    public static void SetRectTransformParent(this RectTransform rectTransform, RectTransform parent)
    {
        rectTransform.SetParent(parent, false);
    }

    public static float GetWidth(this RectTransform rectTransform)
    {
        return rectTransform.rect.width;
    }

    public static float GetHeight(this RectTransform rectTransform)
    {
        return rectTransform.rect.height;
    }

    public static void SetWidth(this RectTransform rectTransform, float width)
    {
        rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
    }

    public static void SetHeight(this RectTransform rectTransform, float height)
    {
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
    }
}
