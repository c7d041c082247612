// Stand-in for the GameObjectPool script that the project takes from outside (not its code), written
// from its callers: Spawn reuses an inactive copy of the prefab or makes one; Unspawn puts one back.
using System.Collections.Generic;
using UnityEngine;

public static class GameObjectPool
{
    static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(prefab, out pool)) pools[prefab] = pool = new List<GameObject>();
        var obj = pool.Find(o => !o.activeSelf);
        if (obj == null)
        {
            obj = Object.Instantiate(prefab);
            pool.Add(obj);
        }
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    public static void Unspawn(GameObject obj)
    {
        obj.SetActive(false);
    }

    internal static void Clear()
    {
        pools.Clear();
    }
}
