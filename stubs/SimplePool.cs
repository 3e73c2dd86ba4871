// Stand-in for SimplePool: reuses inactive copies of a prefab instead of making new ones.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SimplePool
{
    static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (!pools.TryGetValue(prefab, out var copies))
        {
            pools[prefab] = copies = new List<GameObject>();
        }
        copies.RemoveAll(copy => copy == null);

        var reused = copies.FirstOrDefault(copy => !copy.activeSelf);
        if (reused == null)
        {
            var made = Object.Instantiate(prefab, position, rotation);
            copies.Add(made);
            return made;
        }

        reused.transform.position = position;
        reused.transform.rotation = rotation;
        reused.SetActive(true);
        return reused;
    }

    /// <summary>Deactivates a pooled copy; anything else is destroyed.</summary>
    public static void Despawn(GameObject go)
    {
        if (pools.Values.Any(copies => copies.Contains(go)))
        {
            go.SetActive(false);
        }
        else
        {
            // Unlike SimplePool, which logs that the object was not spawned from a pool before
            // destroying it, this stub destroys it without a message.
            Object.Destroy(go);
        }
    }
}
