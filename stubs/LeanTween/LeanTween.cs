// Stand-in for the LeanTween plug-in (tweening engine): delayed calls and moves of an object's
// position along x or y, run each frame on the engine's scaled Time by a kept "~LeanTween" object.
// LTEvent, LeanTween's event type, is in src/ and not declared here.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    private static LeanTween runner;
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static void init()
    {
        if (runner != null)
            return;
        // A runner of an earlier run of the engine is gone with its objects, and so are its tweens.
        tweens.Clear();
        GameObject go = new GameObject("~LeanTween");
        DontDestroyOnLoad(go);
        runner = go.AddComponent<LeanTween>();
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, time, LTDescr.Axis.X, to));
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, time, LTDescr.Axis.Y, to));
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Add(new LTDescr(gameObject, delayTime, LTDescr.Axis.None, 0f).setOnComplete(callback));
    }

    /// <summary>Stops every tween and delayed call of the object; their callbacks do not run.</summary>
    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(tween => tween.gameObject == gameObject);
    }

    /// <summary>Stops the object's tween or delayed call of that id; its callback does not run.</summary>
    public static void cancel(GameObject gameObject, int uniqueId)
    {
        tweens.RemoveAll(tween => tween.gameObject == gameObject && tween.id == uniqueId);
    }

    private static LTDescr Add(LTDescr tween)
    {
        init();
        tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            // A callback earlier in this frame may have cancelled it.
            if (!tweens.Contains(tween))
                continue;
            if (tween.gameObject == null)
            {
                tweens.Remove(tween);
                continue;
            }
            if (tween.Step(Time.deltaTime))
            {
                tweens.Remove(tween);
                if (tween.onComplete != null)
                    tween.onComplete();
            }
        }
    }
}

/// <summary>One tween or delayed call: the object, its duration, what it moves and its callback.</summary>
public class LTDescr
{
    internal enum Axis
    {
        None,
        X,
        Y
    }

    private static int lastId;

    /// <summary>The tween's id, for cancelling it alone.</summary>
    public readonly int id = ++lastId;
    internal readonly GameObject gameObject;
    internal Action onComplete;
    private readonly float time;
    private readonly Axis axis;
    private readonly float to;
    private float from;
    private float passed;
    private bool begun;
    private LeanTweenType ease = LeanTweenType.linear;

    internal LTDescr(GameObject gameObject, float time, Axis axis, float to)
    {
        this.gameObject = gameObject;
        this.time = time;
        this.axis = axis;
        this.to = to;
    }

    public LTDescr setEase(LeanTweenType ease)
    {
        this.ease = ease;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Advances by that much time; true once the tween has reached its end.</summary>
    internal bool Step(float deltaTime)
    {
        Transform transform = gameObject.transform;
        if (!begun)
        {
            begun = true;
            from = axis == Axis.X ? transform.position.x : transform.position.y;
        }
        passed += deltaTime;
        float t = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
        if (axis != Axis.None)
        {
            Vector3 position = transform.position;
            float value = from + (to - from) * Eased(t);
            if (axis == Axis.X)
                position.x = value;
            else
                position.y = value;
            transform.position = position;
        }
        return t >= 1f;
    }

    private float Eased(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeInQuart:
                return t * t * t * t;
            case LeanTweenType.easeOutQuart:
                return 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
            default:
                return t;
        }
    }
}

public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeInQuart,
    easeOutQuart
}
