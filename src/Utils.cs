/*
 * Static helpers that map a world point onto the NGUI camera, turn a direction vector into an
 * angle, and decide whether two swipe directions count as the same.
 */
using UnityEngine;

public class Utils 
{
	/// <summary>
	/// Goes through viewport space: the main camera's viewport point for the world position is
	/// reprojected by the UI camera, so the result lands over the object on screen.
	/// </summary>
	public static Vector3 World2UI( Vector3 worldPosition, float manualHeight )
	{
		Vector3 reference = Camera.main.WorldToViewportPoint(worldPosition);
		Vector3 world = UICamera.currentCamera.ViewportToWorldPoint(reference);
		
		// Zeroing z puts the result on the UI plane whatever the object's depth.
		world.z = 0;
		return world;
	}

	/// <summary>
	/// Atan2 gives degrees measured counter-clockwise from +x, e.g. (1,1) gives 45 and (0,-1) gives
	/// -90 before NormalizeAngle360 is applied.
	/// </summary>
	public static float GetAngle( Vector2 dir )
	{
		// calculate angle
		return FingerGestures.NormalizeAngle360( Mathf.Rad2Deg * Mathf.Atan2 (dir.y, dir.x) );

	}

	/// <summary>
	/// Returns true when swipeDirection is at most 90 degrees from lastSwipeDirection: the same
	/// direction, its two 45-degree neighbours and its two 90-degree neighbours. A cardinal last
	/// direction accepts the adjacent diagonals and perpendicular cardinals; a diagonal one accepts
	/// the adjacent cardinals and perpendicular diagonals. Only the opposite direction and the two
	/// 135 degrees away give false, e.g. last Right with Left, UpLeft or DownLeft. A
	/// lastSwipeDirection outside these eight values always gives false.
	/// </summary>
	public static bool IsDirectionEquals( FingerGestures.SwipeDirection lastSwipeDirection, FingerGestures.SwipeDirection swipeDirection )
	{
		if ( ( lastSwipeDirection == FingerGestures.SwipeDirection.Right && ( swipeDirection == FingerGestures.SwipeDirection.Right ||
		    swipeDirection == FingerGestures.SwipeDirection.UpRight || swipeDirection == FingerGestures.SwipeDirection.DownRight ||
		    swipeDirection == FingerGestures.SwipeDirection.Down || swipeDirection == FingerGestures.SwipeDirection.Up ) ) ||
		    
		    ( lastSwipeDirection == FingerGestures.SwipeDirection.Left && ( swipeDirection == FingerGestures.SwipeDirection.Left ||
		      swipeDirection == FingerGestures.SwipeDirection.UpLeft || swipeDirection == FingerGestures.SwipeDirection.DownLeft ||
		      swipeDirection == FingerGestures.SwipeDirection.Down || swipeDirection == FingerGestures.SwipeDirection.Up ) ) ||
		    
		    ( lastSwipeDirection == FingerGestures.SwipeDirection.Up && ( swipeDirection == FingerGestures.SwipeDirection.Up ||
			swipeDirection == FingerGestures.SwipeDirection.UpLeft || swipeDirection == FingerGestures.SwipeDirection.UpRight ||
			swipeDirection == FingerGestures.SwipeDirection.Left || swipeDirection == FingerGestures.SwipeDirection.Right ) ) ||
		    
		    ( lastSwipeDirection == FingerGestures.SwipeDirection.Down && ( swipeDirection == FingerGestures.SwipeDirection.Down ||
			swipeDirection == FingerGestures.SwipeDirection.DownLeft || swipeDirection == FingerGestures.SwipeDirection.DownRight ||
			swipeDirection == FingerGestures.SwipeDirection.Left || swipeDirection == FingerGestures.SwipeDirection.Right ) ) ||
		    
		    ( lastSwipeDirection == FingerGestures.SwipeDirection.UpLeft && ( swipeDirection == FingerGestures.SwipeDirection.UpLeft ||
			swipeDirection == FingerGestures.SwipeDirection.Up || swipeDirection == FingerGestures.SwipeDirection.Left ||
			swipeDirection == FingerGestures.SwipeDirection.UpRight || swipeDirection == FingerGestures.SwipeDirection.DownLeft ) ) ||
		    
		    ( lastSwipeDirection == FingerGestures.SwipeDirection.UpRight && ( swipeDirection == FingerGestures.SwipeDirection.UpRight ||
			swipeDirection == FingerGestures.SwipeDirection.Up || swipeDirection == FingerGestures.SwipeDirection.Right ||
			swipeDirection == FingerGestures.SwipeDirection.UpLeft || swipeDirection == FingerGestures.SwipeDirection.DownRight ) ) ||
		    
		    ( lastSwipeDirection == FingerGestures.SwipeDirection.DownLeft && ( swipeDirection == FingerGestures.SwipeDirection.DownLeft ||
			swipeDirection == FingerGestures.SwipeDirection.Down || swipeDirection == FingerGestures.SwipeDirection.Left ||
			swipeDirection == FingerGestures.SwipeDirection.DownRight || swipeDirection == FingerGestures.SwipeDirection.UpLeft ) ) ||
		    
		    ( lastSwipeDirection == FingerGestures.SwipeDirection.DownRight && ( swipeDirection == FingerGestures.SwipeDirection.DownRight ||
			swipeDirection == FingerGestures.SwipeDirection.Down || swipeDirection == FingerGestures.SwipeDirection.Right ||
			swipeDirection == FingerGestures.SwipeDirection.DownLeft || swipeDirection == FingerGestures.SwipeDirection.UpRight ) ) )
		{
			return true;
		}
		return false;
	}
}
