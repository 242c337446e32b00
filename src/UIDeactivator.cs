/*
 * Gives UI callbacks a Deactivate method that despawns this object into the pool named by
 * poolName.
 */
using UnityEngine;
using PathologicalGames;

public class UIDeactivator : MonoBehaviour 
{
	private Transform transformCached;

	public string poolName;

	// Use this for initialization
	void Start () 
	{
		transformCached = transform;
	}
	
	public void Deactivate()
	{
		PoolManager.Pools[poolName].Despawn (transformCached);
	}
}
