/*
 * Static helper that turns trigger type names into icon textures loaded from Resources, keeping a
 * lazily created static cache keyed by resource path.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerEditorUtility
{
	public static readonly float EditorHierarchyIconSize;
    private static Dictionary<string, Texture2D> _cachedTextures;

    static TriggerEditorUtility()
	{
		EditorHierarchyIconSize = 15;
	}

    private static Dictionary<string, Texture2D> CachedTextures
    {
        get
        {
            if (_cachedTextures == null)
            {
                _cachedTextures = new Dictionary<string, Texture2D>();
            }

            return _cachedTextures;
        }
    }

	public static Texture2D GetIcon(string name, string defaultResourcePath)
	{
        var settings = PRIBEVAN.ScriptableObjectFactory.Load<PRIBEVAN.TriggerSettings>();
        // Without loaded settings or any trigger type entries no icon is returned, not even the
        // default.
        if (settings == null || settings.TriggerTypeSettings.IsNullOrEmpty())
			return null;

		if (!string.IsNullOrEmpty(name))
		{
			// A name with no matching entry yields null. A match uses its icon path with the
			// default as fallback, and an empty name goes straight to the default.
			var triggerTypeSetting = settings.TriggerTypeSettings.FindNamed(name);
			if (triggerTypeSetting == null)
				return null;

            return GetTextureFromCacheOrLoad(triggerTypeSetting.IconResourcePath, defaultResourcePath);
		}
		else
		{
			return GetTextureFromCacheOrLoad(defaultResourcePath);
		}
	}

    public static Texture2D GetTextureFromCacheOrLoad(string resourcePath, string defaultTextureResourcePath = null)
    {
        // Validate resource path and null
        if (string.IsNullOrEmpty(resourcePath))
        {
            if (string.IsNullOrEmpty(defaultTextureResourcePath))
                return null;
            else
                resourcePath = defaultTextureResourcePath;
        }

        // Only successful loads are cached, so a missing path is retried on every call; Unity's ==
        // also treats a destroyed cached texture as null and reloads it.
        var cache = CachedTextures;
        // If texture is not cached or the cached texture is null, load it, falling back to the default texture
        if (!cache.ContainsKey(resourcePath) || cache[resourcePath] == null)
        {
            var texture = (Texture2D)Resources.Load(resourcePath, typeof(Texture2D));
            if (texture != null)
            {
                cache[resourcePath] = texture;
                return texture;
            }
            else
            {
                // The fallback call passes no default, so recursion stops after one level; for
                // example, a missing "A" with default "B" loads and caches only "B".
                if (!string.IsNullOrEmpty(defaultTextureResourcePath))
                    return GetTextureFromCacheOrLoad(defaultTextureResourcePath);
                else
                    return null;
            }
        }

        // load cached texture
        return cache[resourcePath];
    }
}
