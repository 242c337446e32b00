/*
 * UITweener that moves a Line's Progress from its value at start to a target value. For example,
 * going from 0 to 1, a factor of 0.25 sets Progress to 0.25.
 */
using UnityEngine;

public class TweenLineProgress : UITweener
{
    public Line line;
    private float from;
    private float to;

    protected override void OnUpdate(float factor, bool isFinished) { line.Progress = from * (1 - factor) + to * factor; }

    public static TweenLineProgress Begin(Line line, float duration, float progress)
    {
        TweenLineProgress tween = Begin<TweenLineProgress>(line.gameObject, duration);
        tween.line = line;
        tween.from = line.Progress;
        tween.to = progress;

        // A zero or negative duration jumps straight to the end value and disables the tween, so
        // the line is drawn complete at once.
        if (duration <= 0f)
        {
            tween.Sample(1f, true);
            tween.enabled = false;
        }
        return tween;
    }
}
