/*
 * Spawns the short-lived UI effects. poolEffect.Spwan reuses a hidden earlier copy of the same
 * prefab (an item goes back to the pool by hiding itself) or makes a new one; DoSpawnNew always
 * makes a fresh effect from GameConfig.ResourcesPath_Effect and destroys it after its lifetime.
 * Both place the object under the given parent at the given local position.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager
{
    public static PoolManager instance
    {
        get { return Singleton<PoolManager>.GetSingleton(); }
    }

    public EffectPool poolEffect = new EffectPool();
}

public class EffectPool
{
    /// <summary>
    /// Copies made by Spwan, by prefab path. Copies destroyed with their scene are dropped when
    /// met.
    /// </summary>
    private Dictionary<string, List<Transform>> pooled = new Dictionary<string, List<Transform>>();

    public Transform Spwan(string name, Transform parent, Vector3 pos, Quaternion rot, string path)
    {
        string key = path + name;
        List<Transform> list;
        if (!pooled.TryGetValue(key, out list))
        {
            list = new List<Transform>();
            pooled[key] = list;
        }
        list.RemoveAll(item => item == null);

        Transform spawned = list.Find(item => !item.gameObject.activeSelf);
        if (spawned == null)
        {
            spawned = Object.Instantiate(ResourceManager.Load<GameObject>(key)).transform;
            spawned.name = name;
            list.Add(spawned);
        }
        Place(spawned, parent, pos);
        spawned.localRotation = rot;
        spawned.gameObject.SetActive(true);
        return spawned;
    }

    public Transform DoSpawnNew(string name, Transform parent, Vector3 pos, float lifetime)
    {
        GameObject obj = Object.Instantiate(ResourceManager.Load<GameObject>(GameConfig.ResourcesPath_Effect + name));
        obj.name = name;
        Place(obj.transform, parent, pos);
        Object.Destroy(obj, lifetime);
        return obj.transform;
    }

    private void Place(Transform item, Transform parent, Vector3 pos)
    {
        item.SetParent(parent);
        item.localPosition = pos;
        item.localScale = Vector3.one;
    }
}
