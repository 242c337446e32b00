/*
 * Reads this transform's position as a screen point and labels its viewport x and y to four
 * decimals, even in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenToViewport : MonoBehaviour 
{
	public Camera cameraCached;

	void OnGUI()
	{
		Vector3 viewportPoint = cameraCached.ScreenToViewportPoint (transform.position);

		GUI.Label (new Rect (5, 5, 100, 50), new Vector2 (viewportPoint.x, viewportPoint.y).ToString ("F4"));
	}
}
