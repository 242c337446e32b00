/*
 * Hands out a repeating series of Z depths for blots. Each call advances by 0.1 from 1 and wraps
 * back to 1 after passing 1.9.
 */
using UnityEngine;

public class BlotManager : Singleton<BlotManager>
{
    private float current;
    private float min = 1f;
    private float max = 1.9f;
    private float step = 0.1f;

    void Start ()
    {
        current = min;	
    }

    public float GetZPosition()
    {
        // The value is incremented before it is returned, so the first call after Start gives 1.1.
        // Any value above max is replaced by min itself.
        current += step;
        if (current > max)
            current = min;

        return current;
    }
}
