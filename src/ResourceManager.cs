/*
 * Loads assets from the Resources folders by path (prefabs, or a component on a prefab's root).
 */
using UnityEngine;

public class ResourceManager
{
    public static T Load<T>(string path) where T : Object
    {
        T asset = Resources.Load<T>(path);
        if (asset == null)
        {
            Debug.LogError("ResourceManager: nothing to load at " + path);
        }
        return asset;
    }
}
