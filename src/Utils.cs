using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// A random value within ±mod.
    /// </summary>
    public static float RandomMod(float mod)
    {
        return Random.Range(-mod, mod);
    }

    /// <summary>
    /// A pooled copy of the prefab, as a child of the parent at its origin.
    /// </summary>
    public static GameObject SpawnObject(GameObject prefab, Transform parent)
    {
        var spawned = SimplePool.Spawn(prefab, parent.position, Quaternion.identity);
        spawned.transform.parent = parent;
        return spawned;
    }

    /// <summary>
    /// Removes a random item from the list and returns it.
    /// </summary>
    public static T PopRandom<T>(this List<T> list)
    {
        var index = Random.Range(0, list.Count);
        var item = list[index];
        list.RemoveAt(index);
        return item;
    }
}
