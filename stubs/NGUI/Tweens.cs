// Stand-in for NGUI's tweens (NGUI cannot run here): UITweener moves a factor from 0 to 1 (or
// back) over its duration after its delay, in game time or, with ignoreTimeScale, real time; eases
// it by its method, hands it to OnUpdate, and at the end (style Once) stops and runs onFinished, or
// (PingPong) turns round. TweenPosition, TweenScale, TweenRotation, TweenAlpha and TweenColor move
// a transform's or a widget's value from `from` to `to`.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut
    }

    public enum Style
    {
        Once,
        PingPong
    }

    public Method method = Method.Linear;

    public Style style = Style.Once;

    public float duration = 1f;

    public float delay;

    public bool ignoreTimeScale = true;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    bool forward = true;
    bool started;
    float startTime;

    /// <summary>Where the tween is, from 0 (start) to 1 (end), before easing.</summary>
    public float tweenFactor
    {
        get { return factor; }
        set { factor = Mathf.Clamp01(value); }
    }

    float Now
    {
        get { return ignoreTimeScale ? RealTime.time : Time.time; }
    }

    protected void Update()
    {
        if (!started)
        {
            started = true;
            startTime = Now + delay;
        }
        if (Now < startTime)
            return;
        float step = duration > 0f ? (ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime) / duration : 1f;
        factor += forward ? step : -step;
        if (factor >= 0f && factor <= 1f)
        {
            Sample(factor, false);
            return;
        }
        if (style == Style.PingPong)
        {
            factor = factor > 1f ? 2f - factor : -factor;
            forward = !forward;
            Sample(Mathf.Clamp01(factor), false);
            return;
        }
        factor = Mathf.Clamp01(factor);
        Sample(factor, true);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    /// <summary>Puts the tweened value where the factor says, eased by the method.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float value = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
            value = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - value));
        else if (method == Method.EaseOut)
            value = Mathf.Sin(0.5f * Mathf.PI * value);
        else if (method == Method.EaseInOut)
        {
            float half = Mathf.Sin(0.5f * Mathf.PI * value);
            value = half * half;
        }
        OnUpdate(value, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Runs the tween towards its end or its start; a tween that was stopped waits its delay again.</summary>
    void Play(bool forward)
    {
        this.forward = forward;
        if (!enabled)
            started = false;
        enabled = true;
    }

    /// <summary>Back to where the current direction starts, waiting its delay again.</summary>
    public void ResetToBeginning()
    {
        started = false;
        factor = forward ? 0f : 1f;
        Sample(factor, false);
    }

    public void AddOnFinished(EventDelegate.Callback callback)
    {
        EventDelegate.Add(onFinished, callback);
    }

    public void RemoveOnFinished(EventDelegate finished)
    {
        onFinished.Remove(finished);
    }

    public virtual void SetStartToCurrentValue()
    {
    }

    public virtual void SetEndToCurrentValue()
    {
    }

    /// <summary>The object's tween of that kind (added if it has none), started from 0 towards the end.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.style = Style.Once;
        tween.factor = 0f;
        tween.forward = true;
        tween.started = false;
        tween.enabled = true;
        return tween;
    }

    /// <summary>The end of a Begin: with no duration the value is set at once.</summary>
    protected static T Finish<T>(T tween, float duration) where T : UITweener
    {
        if (duration <= 0f)
        {
            tween.Sample(1f, true);
            tween.enabled = false;
        }
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;

    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Vector3.Lerp(from, to, factor);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = tween.value;
        tween.to = pos;
        return Finish(tween, duration);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;

    public Vector3 to = Vector3.one;

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Vector3.Lerp(from, to, factor);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = tween.value;
        tween.to = scale;
        return Finish(tween, duration);
    }
}

public class TweenRotation : UITweener
{
    /// <summary>Euler angles.</summary>
    public Vector3 from;

    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation tween = Begin<TweenRotation>(go, duration);
        tween.from = tween.value.eulerAngles;
        tween.to = rot.eulerAngles;
        return Finish(tween, duration);
    }
}

/// <summary>Fades the widget on its object, or else its panel.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;

    public float to = 1f;

    public float value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
                return widget.alpha;
            UIPanel panel = GetComponent<UIPanel>();
            return panel != null ? panel.alpha : 1f;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
                widget.alpha = value;
            UIPanel panel = GetComponent<UIPanel>();
            if (widget == null && panel != null)
                panel.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        return Finish(tween, duration);
    }
}

/// <summary>Colours the widget on its object.</summary>
public class TweenColor : UITweener
{
    public Color from = new Color(1, 1, 1, 1);

    public Color to = new Color(1, 1, 1, 1);

    public Color value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget.color : to;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
                widget.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = Begin<TweenColor>(go, duration);
        tween.from = tween.value;
        tween.to = color;
        return Finish(tween, duration);
    }
}
