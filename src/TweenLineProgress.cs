using UnityEngine;

public class TweenLineProgress : UITweener
{
    public Line line;
    private float from;
    private float to;

    protected override void OnUpdate(float factor, bool isFinished) { line.Progress = from * (1 - factor) + to * factor; }

    public static TweenLineProgress Begin(Line line, float duration, float progress)
    {
        TweenLineProgress component = Begin<TweenLineProgress>(line.gameObject, duration);
        component.line = line;
        component.from = line.Progress;
        component.to = progress;

        if (duration <= 0f)
        {
            component.Sample(1f, true);
            component.enabled = false;
        }
        return component;
    }
}
