/*
 * Each frame moves the object along its right vector at Speed units per second.
 */
using UnityEngine;

public class RandomMove : MonoBehaviour 
{
	public float Speed;
	public Vector2 Direction;

	private Transform transformCached;

	// Use this for initialization
	void Awake () 
	{
		transformCached = transform;
		Direction = Random.insideUnitCircle;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transformCached.Translate (Vector3.right * Speed * Time.deltaTime);
	}
}
