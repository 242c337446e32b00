/*
 * Returns the object to its named pool once it is half a screen past the main camera's left or
 * bottom edge, checking every sixth frame.
 */
using UnityEngine;
using PathologicalGames;

public class Despawner : MonoBehaviour 
{
    public string poolName;

	private Camera cam;
	private Transform transformCached;

	void Awake()
	{
		cam = Camera.main;
		transformCached = transform;
	}

	// Update is called once per frame
	void Update ()
	{
		if (Time.frameCount % 6 == 0)
		{
			Vector3 pos = cam.WorldToViewportPoint (transformCached.position);

			// Viewport coordinates run 0 to 1, so -0.5 is half a screen beyond the edge; leaving
			// by the right or top never triggers.
			if (pos.x < -.5f || pos.y < -.5f)
			{
				Despawn ();
			}
		} 
	}
	
	void Despawn()
	{
		PoolManager.Pools[poolName].Despawn (transformCached);
	}
}
