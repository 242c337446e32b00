/*
 * Drifts the object each frame along one sine wave per axis, with amplitudes x, y and z and a
 * random phase for each.
 */
using UnityEngine;

public class RandomPosition : MonoBehaviour {

    private float rangeX;
    private float rangeY;
    private float rangeZ;

    public int fps = 30;
    public float x = 1.0f;
    public float y = 2.0f;
    public float z = 3.0f;

    // Use this for initialization
    void Start () {
        // Each phase offset is drawn once, from zero to its axis amplitude, so objects with the
        // same settings drift out of step.
        rangeX = Random.Range(0f, x);
        rangeY = Random.Range(0f, y);
        rangeZ = Random.Range(0f, z);
    }
	
	// Update is called once per frame
	void Update () {
        Vector3 move = new Vector3(Time.deltaTime * Mathf.Sin(Time.time + rangeX) * x,
            Time.deltaTime * Mathf.Sin(Time.time + rangeY) * y,
            Time.deltaTime * Mathf.Sin(Time.time + rangeZ) * z);
	    transform.position += move;
	}
}
