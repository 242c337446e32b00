/*
 * Returns lpp with its z replaced by the Preferences Shadow value plus the absolute z of fp.
 */
using UnityEngine;

public class ProjectorHelper
{
	public static Vector3 Adjust( Vector3 lpp, Vector3 fp )
	{
		lpp.z = Singleton<Preferences>.Instance.Shadow + Mathf.Abs (fp.z);
		return lpp;
	}
}
