/*
 * Labels this object's world position as viewport x and y of the chosen camera, to four decimals,
 * even in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WorldToViewport : MonoBehaviour {
	
	public Camera cameraCached;
	
	void OnGUI(){
		// Falls back to the main camera when none is assigned.
		if( cameraCached == null ) cameraCached = Camera.main;
		Vector3 viewportPoint = cameraCached.WorldToViewportPoint( transform.position );
		GUI.Label (new Rect (5, 55, 100, 50), new Vector2( viewportPoint.x, viewportPoint.y ).ToString ("F4")); //F4 masks data to 4 digits
		
	}
}
