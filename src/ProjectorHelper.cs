/*
 * Returns projectorPosition with its z replaced by the Preferences Shadow value plus the absolute z
 * of piecePosition.
 */
using UnityEngine;

public class ProjectorHelper
{
	public static Vector3 Adjust( Vector3 projectorPosition, Vector3 piecePosition )
	{
		projectorPosition.z = Singleton<Preferences>.Instance.Shadow + Mathf.Abs (piecePosition.z);
		return projectorPosition;
	}
}
