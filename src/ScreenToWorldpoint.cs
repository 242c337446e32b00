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
		Vector3 v = cameraCached.ScreenToWorldPoint (transform.position);
		
		GUI.Label (new Rect (5, 5, 200, 50), new Vector2 (v.x, v.y).ToString ("F4"));
	}
}
