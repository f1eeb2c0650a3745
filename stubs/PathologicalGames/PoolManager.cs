// Stand-in for PoolManager (PathologicalGames): plain object pools so the game's code runs; not the asset's code.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames;

public static class PoolManager {
  public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class SpawnPoolsDict {
  internal readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

  public SpawnPool this[string poolName] =>
    pools.TryGetValue(poolName, out var pool) ? pool : throw new KeyNotFoundException("No spawn pool named " + poolName);
}

/// <summary>
/// Unlike PoolManager's SpawnPool, this stub has no preloading, limits or culling. An instance is
/// created only when every earlier one of its prefab is in use, and the pool never shrinks.
/// </summary>
public class SpawnPool : MonoBehaviour {
  public string poolName;
  public List<Transform> prefabs;
  private readonly Dictionary<Transform, List<Transform>> _instances = new Dictionary<Transform, List<Transform>>();
  private readonly HashSet<Transform> _free = new HashSet<Transform>();

  private void Awake() { PoolManager.Pools.pools[poolName] = this; }

  private void OnDestroy() {
    if (PoolManager.Pools.pools.TryGetValue(poolName, out var pool) && pool == this) PoolManager.Pools.pools.Remove(poolName);
  }

  public Transform Spawn(string prefabName) {
    var prefab = Prefab(prefabName);
    return Spawn(prefab, prefab.position, prefab.rotation);
  }

  public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot) => Spawn(Prefab(prefabName), pos, rot);

  public GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot) => Spawn(prefab.transform, pos, rot).gameObject;

  public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) {
    if (!_instances.TryGetValue(prefab, out var list)) _instances[prefab] = list = new List<Transform>();
    var inst = list.Find(_free.Contains);
    if (inst != null) {
      _free.Remove(inst);
    } else {
      inst = Instantiate(prefab, pos, rot, transform);
      list.Add(inst);
      inst.gameObject.name = prefab.name + list.Count.ToString("000");
    }
    inst.position = pos;
    inst.rotation = rot;
    inst.gameObject.SetActive(true);
    inst.BroadcastMessage("OnSpawned");
    return inst;
  }

  public void Despawn(Transform instance) {
    if (!_free.Add(instance)) return;
    instance.BroadcastMessage("OnDespawned");
    instance.gameObject.SetActive(false);
  }

  private Transform Prefab(string prefabName) =>
    prefabs.Find(p => p.name == prefabName) ?? throw new KeyNotFoundException("Pool " + poolName + " has no prefab named " + prefabName);
}
