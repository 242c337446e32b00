/*
 * Reads this transform's position as a screen point and labels the resulting world x and y to four
 * decimals, even in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenToWorldpoint : MonoBehaviour 
{
	public Camera cameraCached;

	void OnGUI()
	{
		Vector3 worldPoint = cameraCached.ScreenToWorldPoint (transform.position);
		
		GUI.Label (new Rect (5, 5, 200, 50), new Vector2 (worldPoint.x, worldPoint.y).ToString ("F4"));
	}
}
