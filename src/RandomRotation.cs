/*
 * Spins the object each frame about an axis chosen at random on every pool spawn, at a rate drawn
 * from the Preferences fruit torque range.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour {

	private Transform transformCached;

	private Vector3 torque;
	private float speedRotation;

	// Use this for initialization
	void Start () 
	{
		transformCached = transform;
	}

	void OnSpawned()
	{
		torque = Random.onUnitSphere;
		speedRotation = Random.Range (Singleton<Preferences>.Instance.ForceTorqueFruitMin, Singleton<Preferences>.Instance.ForceTorqueFruitMax);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Rotate takes Euler degrees, so speedRotation acts as degrees per second along the unit
		// axis.
		transformCached.Rotate (torque * Time.deltaTime * speedRotation);
	}
}
