/*
 * While the left mouse button is held, orbits this transform around the target. Horizontal mouse
 * movement turns it about the world up axis, and vertical movement turns it about its own right
 * axis.
 */
using UnityEngine;

public class CameraOrbit : MonoBehaviour
{
	public Transform target;
	
	public float xRotationSpeed = 1f;
	public float yRotationSpeed = 1f;

	private Vector3 lastMousePosition;

	void Awake()
	{
		transform.LookAt(target.position,Vector3.up);
	}

	void LateUpdate()
	{
		Vector3 mouseChange = Vector3.zero;

		if(Input.GetMouseButton(0))
		{
			mouseChange = Input.mousePosition-lastMousePosition;

			transform.RotateAround(target.position, Vector3.up, mouseChange.x*Time.deltaTime*xRotationSpeed);
			transform.RotateAround(target.position, transform.right, -mouseChange.y*Time.deltaTime*yRotationSpeed);
		}
		
		// Stored every frame, so each held frame uses only the mouse movement since the previous
		// frame.
		lastMousePosition = Input.mousePosition;
	}
}
