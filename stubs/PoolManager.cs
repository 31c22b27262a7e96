// A small working replacement of the pool plugin (PoolManager): pools that reuse despawned instances of a prefab.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PoolManager
{
    public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool
{
    readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
    readonly List<Transform> despawned = new List<Transform>();

    public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
    {
        var instance = despawned.FirstOrDefault(t => prefabOf[t] == prefab);
        if (instance)
            despawned.Remove(instance);
        else
            prefabOf[instance = ((GameObject)Object.Instantiate(prefab.gameObject, position, rotation)).transform] = prefab;
        instance.position = position;
        instance.rotation = rotation;
        instance.gameObject.SetActive(true);
        instance.gameObject.SendMessage("OnSpawned");
        return instance;
    }

    /// <summary>
    /// Sends no OnDespawned message, unlike PoolManager's SpawnPool, which notifies a despawned
    /// instance.
    /// </summary>
    public void Despawn(Transform instance)
    {
        instance.gameObject.SetActive(false);
        despawned.Add(instance);
    }
}
