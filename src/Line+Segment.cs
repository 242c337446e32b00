/*
 * Straight piece of a Line between two points. It stores its length when constructed, and it holds
 * a Weight that Line sets to this piece's share of the total path length. GetLerpPoint gives the
 * point at a 0 to 1 fraction along it.
 */
using UnityEngine;

partial class Line
{
    private class Segment
    {
        public Segment(Vector3 startPoint, Vector3 endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
            Length = (endPoint - startPoint).magnitude;
        }

        public Vector3 EndPoint { get; private set; }

        public float Length { get; private set; }

        public Vector3 StartPoint { get; private set; }

        public float Weight { get; set; }

        public Vector3 GetLerpPoint(float lerpValue)
        {
            return Vector3.Lerp(StartPoint, EndPoint, lerpValue);
        }
    }
}
