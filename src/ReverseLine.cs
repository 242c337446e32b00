/*
 * Line drawn from the last point to the first; Array.Reverse reverses the caller's array in place.
 */
using System;
using UnityEngine;

public class ReverseLine : Line
{
    public override void Draw(Vector3[] positions, float time)
    {
        Array.Reverse(positions);
        base.Draw(positions, time);
    }
}
