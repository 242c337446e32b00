/*
 * Scrolls a label from right to left with a TweenPosition and reports completion through
 * IsShowing. Show starts one padded label width to the right and tweens to the same distance left;
 * Hide resets the position and disables the label and tween. DiamondsProgressBar polls IsShowing
 * to learn when a pass has ended.
 */
using System;
using UnityEngine;

public class RunningLine : MonoBehaviour
{
    [SerializeField] protected UILabel label;

    [SerializeField] protected float speed;

    private Transform cachedTransform;

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
                cachedTransform = transform;
            return cachedTransform;
        }
    }

    private EventDelegate finishEventDelegate;
    public bool IsShowing { get; private set; }

    protected void Awake()
    {
        // Created once so Show can check whether the tween's onFinished already holds it and add
        // it only once, since TweenPosition.Begin reuses the tween component on this object.
        finishEventDelegate = new EventDelegate(OnHided);
    }

    public void Hide()
    {
        SetToStartPosition();
        label.enabled = false;
        IsShowing = false;
        if (tween != null)
            tween.enabled = false;
    }

    private TweenPosition tween;

    public void Show(string text)
    {
        IsShowing = true;
        label.enabled = true;
        label.text = text;
        SetToStartPosition();
        // Travel is two padded widths at speed units per second; e.g. label width 200 pads to 220,
        // distance 440, and speed 110 gives 4 seconds.
        var duration = GetWidth() * 2 / speed;
        tween = TweenPosition.Begin(gameObject, duration, GetEndPosition());
        // Uses scaled time, so the scroll halts while Time.timeScale is 0.
        tween.ignoreTimeScale = false;
        if (!tween.onFinished.Contains(finishEventDelegate))
            tween.onFinished.Add(finishEventDelegate);
    }

    private Vector3 GetEndPosition()
    {
        var xPosition = GetWidth() * -1;
        var position = CachedTransform.localPosition;
        position.x = xPosition;
        return position;
    }
    
    private Vector3 GetStartPosition()
    {
        var xPosition = GetWidth();
        var position = CachedTransform.localPosition;
        position.x = xPosition;
        return position;
    }

    private float GetWidth()
    {
        // Pads the label width by 10% to set the start and end offsets.
        return label.width * 1.1f;
    }

    private void OnHided()
    {
        IsShowing = false;
    }

    private void SetToStartPosition()
    {
        CachedTransform.localPosition = GetStartPosition();
    }
}
