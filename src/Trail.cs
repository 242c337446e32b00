/*
 * Sizes a TrailRenderer from Preferences at Start and moves the trail object under the finger on
 * every FingerGestures motion event.
 */
using UnityEngine;

public class Trail : MonoBehaviour 
{
	public GameObject trail;
	public TrailRenderer TrailRenderer;

	private Camera cameraCached;

	private Transform trailTransform;

	void Start () 
	{
		TrailRenderer.time = Singleton<Preferences>.Instance.MarkerTime;
		TrailRenderer.startWidth = Singleton<Preferences>.Instance.MarkerStartWidth;
		TrailRenderer.endWidth = Singleton<Preferences>.Instance.MarkerEndWidth;

		trailTransform = trail != null ? trail.transform : null;
		cameraCached = Camera.main;
	}

	/// <summary>
	/// Relies on Start having cached trailTransform and the main camera.
	/// </summary>
	void OnFingerMove(FingerMotionEvent e)
	{
		// Depth 25 picks the world point in front of the camera, then z is forced to -24 so the
		// trail always sits at one fixed depth.
		Vector3 position = cameraCached.ScreenToWorldPoint (new Vector3 (e.Position.x, e.Position.y, 25f));
		position.z = -24f;
		trailTransform.position = position;
	}
}
