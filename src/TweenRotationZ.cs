/*
 * NGUI tweener that rotates around Z only. It interpolates a plain angle in degrees from from to
 * to and writes it back as a new Euler rotation, so X and Y are reset to zero and values beyond
 * 360 add extra turns; for example, 0 to -720 gives two full turns.
 */
using UnityEngine;

public class TweenRotationZ : UITweener
{
    public float from;
    public float to;

    private Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public Quaternion rotation
    {
        get { return cachedTransform.localRotation; }
        set { cachedTransform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float val = Mathf.Lerp(from, to, factor);
		cachedTransform.localRotation = Quaternion.Euler(0, 0, val);
    }

    static public TweenRotationZ Begin(GameObject go, float duration, float rot)
    {
        TweenRotationZ comp = UITweener.Begin<TweenRotationZ>(go, duration);
        // The start value is the current z angle, which eulerAngles reports wrapped into 0–360.
        comp.from = comp.rotation.eulerAngles.z;
        comp.to = rot;

        // A duration of zero or less jumps straight to the end value and disables the tweener.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
