// Stand-in for PathologicalGames' SpawnPool and PrefabPool (the plug-in cannot be had here): a pool
// spawns clones of its prefabs (by the prefab's name) under its own transform, reusing despawned
// ones, which wait inactive. A spawned clone gets the OnSpawned message once active, a despawned
// one OnDespawned before it is deactivated.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class PrefabPool
    {
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public Transform prefab;

        /// <summary>
        /// preloadAmount is never read in this stub, so no clones are made before the first Spawn,
        /// unlike PoolManager, which preloads that many instances of the prefab when the pool
        /// starts.
        /// </summary>
        public int preloadAmount;
    }

    public class SpawnPool : MonoBehaviour
    {
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

        void Awake()
        {
            PoolManager.Pools[name] = this;
        }

        void OnDestroy()
        {
            SpawnPool registered;
            if (PoolManager.Pools.TryGetValue(name, out registered) && registered == this)
                PoolManager.Pools.Remove(name);
        }

        public Transform Spawn(string prefabName)
        {
            PrefabPool prefabPool = _perPrefabPoolOptions.Find(p => p.prefab.name == prefabName);
            return Spawn(prefabName, prefabPool.prefab.position, prefabPool.prefab.rotation);
        }

        public Transform Spawn(string prefabName, Vector3 position, Quaternion rotation)
        {
            PrefabPool prefabPool = _perPrefabPoolOptions.Find(p => p.prefab.name == prefabName);
            Transform instance;
            if (prefabPool.despawned.Count > 0)
            {
                instance = prefabPool.despawned[0];
                prefabPool.despawned.RemoveAt(0);
            }
            else
            {
                instance = Instantiate(prefabPool.prefab);
                instance.SetParent(transform, true);
            }
            prefabPool.spawned.Add(instance);
            instance.position = position;
            instance.rotation = rotation;
            instance.gameObject.SetActive(true);
            instance.gameObject.SendMessage("OnSpawned", null, SendMessageOptions.DontRequireReceiver);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            PrefabPool prefabPool = _perPrefabPoolOptions.Find(p => p.spawned.Contains(instance));
            if (prefabPool == null)
            {
                Debug.LogWarning(instance.name + " was not spawned by the pool " + name);
                return;
            }
            prefabPool.spawned.Remove(instance);
            instance.gameObject.SendMessage("OnDespawned", null, SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            prefabPool.despawned.Add(instance);
        }
    }
}
