// Stand-in for the FingerGestures plug-in (touch input): the swipe directions, angle normalizing,
// and the finger move that the player makes over an object (its `swipe NAME` command), which it
// sends to that object's scripts as OnFingerMove with a FingerMotionEvent.
using UnityEngine;

public static class FingerGestures
{
    /// <summary>How far, in screen pixels, the finger moves in a swipe.</summary>
    private const float SwipeLength = 80f;

    public enum SwipeDirection
    {
        Right,
        Left,
        Up,
        Down,
        UpLeft,
        UpRight,
        DownLeft,
        DownRight
    }

    /// <summary>The angle in degrees brought into [0, 360).</summary>
    public static float NormalizeAngle360(float angle)
    {
        angle %= 360f;
        return angle < 0f ? angle + 360f : angle;
    }

    /// <summary>A finger moving right across the object's point on the screen, the object selected.</summary>
    public static FingerMotionEvent SwipeOver(GameObject selection)
    {
        Vector3 world = selection.transform.position;
        Vector2 screen = Camera.main != null ? Camera.main.WorldToScreenPoint(world) : world;
        Vector2 half = new Vector2(SwipeLength / 2f, 0f);
        return new FingerMotionEvent(new Finger(screen - half, screen + half), selection);
    }

    public class Finger
    {
        internal Finger(Vector2 previousPosition, Vector2 position)
        {
            PreviousPosition = previousPosition;
            Position = position;
        }

        public Vector2 Position { get; private set; }

        public Vector2 PreviousPosition { get; private set; }

        public Vector2 DeltaPosition
        {
            get { return Position - PreviousPosition; }
        }
    }
}

/// <summary>A finger's move: the finger, where it is now, and the object under it.</summary>
public class FingerMotionEvent
{
    internal FingerMotionEvent(FingerGestures.Finger finger, GameObject selection)
    {
        Finger = finger;
        Selection = selection;
    }

    public FingerGestures.Finger Finger { get; private set; }

    public GameObject Selection { get; private set; }

    public Vector2 Position
    {
        get { return Finger.Position; }
    }
}
