/*
 * Once, on Awake, moves this object to the local position whose configured aspect ratio is closest
 * to the current NGUI screen aspect ratio; with no entries the object stays where it is.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class AspectRatioPosition : MonoBehaviour
{
	[Serializable]
	public class Position
	{
        public Vector2 AspectRatio;

        public Vector3 LocalPosition;

		/// <summary>
		/// Width over height, e.g. an entry of 16 by 9 gives about 1.778.
		/// </summary>
		public float Factor
		{
			get
			{
				return AspectRatio.x / AspectRatio.y;
			}
		}
	}

    [SerializeField]
    protected Position[] positions;

	protected void Awake()
	{
		Reposition();
	}

	private void Reposition()
	{
		float aspectRatio = NGUITools.screenSize.x / NGUITools.screenSize.y;
		Position position = GetNearestPosition(aspectRatio);
		if (position != null)
		{
			base.transform.localPosition = position.LocalPosition;
		}
	}

	private Position GetNearestPosition(float aspectRatio)
	{
		Position result = null;
		if (positions != null)
		{
			float smallestDifference = float.MaxValue;
			foreach (Position position in positions)
			{
				float difference = Mathf.Abs(position.Factor - aspectRatio);
				// Strict less-than keeps the first entry on ties; e.g. a 1.5 screen against
				// entries 1.333 and 1.778 picks 1.333 (difference 0.167 against 0.278).
				if (difference < smallestDifference)
				{
					smallestDifference = difference;
					result = position;
				}
			}
		}
		return result;
	}
}
