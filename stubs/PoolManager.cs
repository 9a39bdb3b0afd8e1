// Stand-in for PathologicalGames' PoolManager: named pools that reuse despawned instances of a prefab.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        internal SpawnPoolsDict() { Engine.Resetting += pools.Clear; }

        /// <summary>A pool is made on first use.</summary>
        public SpawnPool this[string poolName]
        {
            get
            {
                if (!pools.TryGetValue(poolName, out SpawnPool pool)) pools[poolName] = pool = new SpawnPool();
                return pool;
            }
        }
    }

    public class SpawnPool
    {
        readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        /// <summary>Reuses a despawned instance of the prefab, or instantiates one; places, activates and sends OnSpawned.</summary>
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            despawned.RemoveAll(t => t == null);
            Transform instance = despawned.Find(t => prefabOf[t] == prefab);
            if (instance != null) despawned.Remove(instance);
            else
            {
                instance = (Transform)Object.Instantiate(prefab, pos, rot);
                prefabOf[instance] = prefab;
            }
            instance.position = pos;
            instance.eulerAngles = Vector3.zero;
            instance.gameObject.SetActive(true);
            instance.gameObject.BroadcastMessage("OnSpawned");
            return instance;
        }

        /// <summary>An instance that this pool did not spawn is left as it is, with a log line.</summary>
        public void Despawn(Transform instance)
        {
            if (!prefabOf.ContainsKey(instance))
            {
                Debug.Log("SpawnPool: " + instance.name + " is not an instance of this pool; not despawned");
                return;
            }
            instance.gameObject.BroadcastMessage("OnDespawned");
            instance.gameObject.SetActive(false);
            if (!despawned.Contains(instance)) despawned.Add(instance);
        }
    }
}
