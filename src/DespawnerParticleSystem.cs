/*
 * After a pool spawn, waits one second and then until the particle system stops playing before
 * despawning the object into its pool, which defaults to Particles.
 */
using UnityEngine;
using PathologicalGames;

public class DespawnerParticleSystem : MonoBehaviour 
{
	public string poolName = Const.PARTICLES;

	private Transform transformCached;
	private ParticleSystem ps;
	private float delay = 1f;
	private float delayCounter;

	private bool spawned;

	void Awake()
	{
		ps = GetComponent<ParticleSystem> ();
		transformCached = transform;
	}

	void OnSpawned()
	{
		spawned = true;
	}

	// Update is called once per frame
	void Update () 
	{
		// Until OnSpawned runs, the object is never despawned from here.
		if (!spawned)
		{
			return;
		}

		if (delayCounter < delay)
		{
			delayCounter += Time.deltaTime;
			return;
		}
         
        if (ps.isPlaying)
        {
            return;    
        }
        // Both are reset before despawning so the next spawn starts a fresh one-second wait.
        delayCounter = 0f;
        spawned = false;
		
		PoolManager.Pools[poolName].Despawn (transformCached);
	}
}
