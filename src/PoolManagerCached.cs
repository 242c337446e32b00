/*
 * Pre-warms every pool under this object. For each child SpawnPool and each of its prefab options,
 * it spawns the preload amount off-screen, then despawns them all. This leaves that many instances
 * ready for reuse.
 */
using UnityEngine;
using PathologicalGames;

public class PoolManagerCached : MonoBehaviour {

	/// <summary>
	/// Holds one prefab's instances at a time, so a preloadAmount above 1000 does not fit.
	/// </summary>
	Transform[] cachedPrefabs = new Transform[1000];

	// Use this for initialization
	void Start ()
	{
		for( int p = 0; p < transform.childCount; p++ ) 
		{
			Transform poolTransform = transform.GetChild (p);
			SpawnPool spawnPool = poolTransform.GetComponent<SpawnPool>();
			for( int i = 0; i < spawnPool._perPrefabPoolOptions.Count; i++ )
			{
				PrefabPool prefabPool = spawnPool._perPrefabPoolOptions[i];
				CachedPrefab( prefabPool.preloadAmount, poolTransform.name, prefabPool.prefab.name );
			}

		}
	}
	
	void CachedPrefab(int size, string pool, string prefab)
	{
        for (int p = 0; p < size; p++)
		{
			// All copies are spawned before any is despawned, so the pool must create size
			// separate instances rather than reuse one; x -1000 keeps them out of view.
			Transform spawned = PoolManager.Pools[pool].Spawn( prefab, new Vector3(-1000, 0, 0), Quaternion.identity );
			if (spawned.GetComponent<Rigidbody>() != null)
			{
				// Clearing velocity stops the physics body from carrying motion into its next use.
				spawned.GetComponent<Rigidbody>().velocity = Vector3.zero;
			}
			cachedPrefabs[p] = spawned;
		}
		for (int i = 0; i < size; i++)
		{
			PoolManager.Pools[pool].Despawn( cachedPrefabs[i] ); 
		}
	}
}
