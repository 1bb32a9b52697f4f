/*
 * Loads assets from Unity Resources by path, and can keep them in a per-instance dictionary keyed
 * by the full path. Prefab loads add a root folder prefix, text loads return a TextAsset's text,
 * and InstantiatePrefab clones a loaded prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceService : AbstractService
{
    private Dictionary<string, Object> cachedResources;

    public ResourceService()
    {
        cachedResources = new Dictionary<string, Object>();
    }

    private string PrefabsRootPath
    {
        get
        {
            return "Prefabs/";
        }
    }

    public T LoadPrefab<T>(string path, bool cache = false) where T : Object
    {
        // Example: "Gui/Popups/AlertPopup" loads "Prefabs/Gui/Popups/AlertPopup", and that full
        // string is the cache key.
        return GetResource<T>(PrefabsRootPath + path, cache);
    }
    public T LoadResource<T>(string path, bool cache = false) where T : Object
    {
        return GetResource<T>(path, cache);
    }
    public string LoadText(string path, bool cache = false)
    {
        var resource = GetResource<TextAsset>(path, cache);
        // Returns null when no TextAsset is found, since a missing Unity object converts to false.
        return resource ? resource.text : null;
    }

    public T InstantiatePrefab<T>(string path, Transform parent = null, bool cache = false) where T : Object
    {
        if (parent != null)
        {
            return Object.Instantiate(LoadPrefab<T>(path, cache), parent);
        }
        return Object.Instantiate(LoadPrefab<T>(path, cache));
    }

    private T GetResource<T>(string path, bool cache) where T : Object
    {
        T resource;

        if (cachedResources.ContainsKey(path))
        {
            // A path cached as another type, such as a prefab asked for later as one of its
            // components, is loaded again as the requested type.
            Object cached = cachedResources[path];
            resource = cached is null || cached is T ? (T)cached : Resources.Load<T>(path);
        }
        else
        {
            resource = Resources.Load<T>(path);

            // Only the call that first loads a path with cache set adds it. The result is stored
            // even when Resources.Load found nothing, and later calls for that path then return
            // null without loading again.
            if (cache)
            {
                cachedResources.Add(path, resource);
            }
        }

        return resource;
    }
}
