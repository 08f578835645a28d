/*
 * Keeps a reference-counted cache of assets loaded with Resources.Load, shared by all callers
 * through a static list. Each load by path either reuses the cached entry or loads the asset, and
 * raises its count. MarkAssetForUnload and MarkSpriteForImageToUnload only lower the count. Assets
 * are released only after the post-scene-change event, when every entry whose count reached zero
 * is unloaded and dropped. An asset released and loaded again within one scene is therefore reused
 * rather than loaded again. UnloadAllReferences empties the cache regardless of counts.
 */
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;
// ReSharper disable RedundantAssignment

public class SimpleResourceHandler : ManagedBehaviour {
    const string ResourceHandlerKey = "ResourceHandler";

    /// <summary>
    /// The cache is keyed by path alone, whatever T is. Returns null after logging on an empty path
    /// or a failed load; callers then log again with their own message.
    /// </summary>
    static SimpleResourceHandler.ResourceReference GetResourceFromPath<T>(string resourcePath, GameObject caller) where T : Object {
        if (string.IsNullOrEmpty(resourcePath))
        {
            Log.Error(ResourceHandlerKey, "Trying to load resource with null path from object " + caller.name, caller);
            return null;
        }

        var referenceFound = FindReferenceByPath(resourcePath);
        if (referenceFound != null)
        {
            referenceFound.IncreaseReference();
            return referenceFound;
        }

        var objectLoaded = Resources.Load<T>(resourcePath);
        if (objectLoaded == null)
        {
            Log.Error(ResourceHandlerKey, "Unable to load resource at path " + resourcePath, caller);
            return null;
        }

        referenceFound = new ResourceReference()
        {
            ResourcePath    = resourcePath,
            ReferenceObject = objectLoaded,
        };
        referenceFound.IncreaseReference();
        _resourceReferences.Add(referenceFound);

        return referenceFound;
    }

    /// <summary>
    /// Tracks one cached asset, its path and how many holders it has. A count of zero marks it for
    /// unloading at the next scene change.
    /// </summary>
    public class ResourceReference
    {
        public Object ReferenceObject;
        public string    ResourcePath;

        public int  ReferenceCount { get; private set; }

        public bool HasAnyReferences() { return ReferenceCount > 0; }

        public void IncreaseReference()
        {
            this.ReferenceCount++;
        }

        public void DecreaseReference()
        {
            // The count is clamped at zero, so extra releases cannot make it negative: a count of
            // 1 released twice ends at 0.
            this.ReferenceCount = Mathf.Clamp(this.ReferenceCount - 1, 0, int.MaxValue);
        }
    }

	
    /// <summary>
    /// Shared by every instance and by the static methods. Entries stay until a scene change or
    /// UnloadAllLoadedReferences removes them.
    /// </summary>
    private static List<ResourceReference> _resourceReferences = new List<ResourceReference>(50);

    static ResourceReference FindReferenceByObject(Object objectToCheck)
    {
        for (int i = 0; i < _resourceReferences.Count; i++)
        {
            var resourceReference = _resourceReferences[i];
            if (resourceReference.ReferenceObject == objectToCheck)
            {
                return resourceReference;
            }
        }
        return null;
    }

    static ResourceReference FindReferenceByPath(string resourcePath)
    {
        for (int i = 0; i < _resourceReferences.Count; i++)
        {
            var resourceReference = _resourceReferences[i];
            if (resourceReference.ResourcePath == resourcePath)
            {
                return resourceReference;
            }
        }
        return null;
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        // Unloading is tied to this listener, so without a loaded handler instance, zero-count
        // entries stay in memory.
        GameEventService.AddListener("Utility/PostChangeScene", OnPostSceneChange);
    }

    private void OnPostSceneChange()
    {
        UnloadAllMarkedResources();
    }

    public static void LoadSpriteForImage(Image image, string path)
    {
        if (image == null)
        {
            Log.Error(ResourceHandlerKey, "Trying to load sprite with null image, path for sprite is " + path);
            return;
        }

        var resourceReference = GetResourceFromPath<Sprite>(path, image.gameObject);
        if (resourceReference == null)
        {
            Log.Error(ResourceHandlerKey, $"Was unable to find sprite for image object \"{image.gameObject.name}\" from resource path \"{path}\"");
            return;
        }

        image.sprite = resourceReference.ReferenceObject as Sprite;
    }

    public static T LoadAsset<T>(string path, GameObject caller) where T : Object
    {
        var resourceReference = GetResourceFromPath<T>(path, caller);
        if (resourceReference == null)
        {
            Log.Error(ResourceHandlerKey, $"Was unable to find asset for object \"{caller.name}\" from resource path \"{path}\"");
            return null;
        }
        
        return resourceReference.ReferenceObject as T;
    }
    
    public static Texture2D LoadTexture(string textureName, GameObject caller)
    {
        var resourceReference = GetResourceFromPath<Texture2D>(textureName, caller);
        if (resourceReference == null)
        {
            Log.Error(ResourceHandlerKey, $"Was unable to find Texture2D for object \"{caller.name}\" from resource path \"{textureName}\"");
            return null;
        }

        return resourceReference.ReferenceObject as Texture2D;
    }

    /// <summary>
    /// Clears image.sprite after lowering the count, so the image no longer shows an asset that may
    /// be unloaded at the next scene change. A null sprite is ignored without a log.
    /// </summary>
    public static void MarkSpriteForImageToUnload(Image image)
    {
        if (image == null || image.sprite == null)
        {
            if (image == null)
            {
                Log.Error(ResourceHandlerKey, "Trying to unload sprite with null image");
            }

            return;
        }

        MarkAssetForUnload(image.sprite, image.gameObject);
        image.sprite = null;
    }

    /// <summary>
    /// Objects not loaded through this handler are ignored. Lowering the count does not unload
    /// anything by itself.
    /// </summary>
    public static void MarkAssetForUnload(Object objectToUnload, GameObject caller)
    {
        if (objectToUnload == null)
        {
            return;
        }

        var resourceReference = FindReferenceByObject(objectToUnload);
        if (resourceReference == null)
        {
            return;
        }

        resourceReference.DecreaseReference();
    }

    static void UnloadAllMarkedResources()
    {
        // Walks backwards so that RemoveAt does not shift entries not yet visited.
        for (int i = _resourceReferences.Count - 1; i >= 0; i--)
        {
            if (_resourceReferences[i] == null)
            {
                _resourceReferences.RemoveAt(i);
                continue;
            }

            if (!_resourceReferences[i].HasAnyReferences())
            {
                Resources.UnloadAsset(_resourceReferences[i].ReferenceObject);
                _resourceReferences.RemoveAt(i);
            }
        }
    }
    
    /// <summary>
    /// Manually print all resource memory references.
    /// </summary>
#pragma warning disable
    [ContextMenu("Print all Loaded Objects")]
    public void PrintAllLoadedObjects()
    {
        PrintAllLoadedObjectsInternal();
    }
#pragma warning restore
    
    /// <summary>
    /// Manually unload all resource memory references
    /// </summary>
    #pragma warning disable
    [ContextMenu("Unload all Loaded Objects")]
    public void UnloadAllReferences()
    {
        UnloadAllLoadedReferences();
    }
    #pragma warning restore

    /// <summary>
    /// Get all resource reference currently loaded. Use PrintAllLoadedObjects for logging it
    /// </summary>
    public static List<ResourceReference> GetAllResourceReferences()
    {
        // Returns a copy of the list, so changing it leaves the cache intact, though the
        // ResourceReference objects are shared.
        return new List<ResourceReference>(_resourceReferences);
    }

    static void PrintAllLoadedObjectsInternal()
    {
        for (int i = _resourceReferences.Count - 1; i >= 0; i--)
        {
        }
    }

    /// <summary>
    /// Unloads every cached asset whatever its count.
    /// </summary>
    static void UnloadAllLoadedReferences()
    {
        for (int i = _resourceReferences.Count - 1; i >= 0; i--)
        {
            if (_resourceReferences[i] == null)
            {
                _resourceReferences.RemoveAt(i);
                continue;
            }
            
            Resources.UnloadAsset(_resourceReferences[i].ReferenceObject);
            _resourceReferences.RemoveAt(i);
        }
    }
}
