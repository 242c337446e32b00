/*
 * Drives an Animation state frame by frame from real seconds measured with
 * Time.realtimeSinceStartup, not from scaled game time. The coroutine is started by
 * IgnoreTimeScaleAnimation. It ends by itself for states that do not loop; looping states keep
 * going until the caller stops the coroutine.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Waits for realtime when necessary.
/// </summary>
/// <remarks>
/// Warning: predicted to be deprecated.
/// </remarks>
public static class AnimationExtention
{
    public static IEnumerator PlayAnimationIgnoreTimeScaleCoroutine(this Animation animation, string animationStateName)
    {
        var length = animation[animationStateName].length;

        var isPlaying = true;
        var progressTime = 0f;
        var timeAtLastFrame = Time.realtimeSinceStartup;
        var newTime = animation[animationStateName].normalizedTime;

        // The time scale is read only once, so later changes to Time.timeScale do not affect this
        // run.
        var speed = Time.timeScale;

        for (;isPlaying;)
        {
            var timeAtCurrentFrame = Time.realtimeSinceStartup;
            var deltaTime          = timeAtCurrentFrame - timeAtLastFrame;
            timeAtLastFrame = timeAtCurrentFrame;
            progressTime += deltaTime;
            animation[animationStateName].normalizedTime = speed * progressTime;
            animation.Stop();
            animation.GetComponent<Animation>().Sample();

            // A looping state restarts its progress at zero. Any other wrap mode rewinds the
            // state, stops it and ends the loop.
            if (progressTime >= length)
            {
                if (!animation[animationStateName].wrapMode.Equals(WrapMode.Loop))
                {
                    animation[animationStateName].normalizedTime = 0;
                    animation.Stop();
                    isPlaying = false;
                }
                else
                {
                    progressTime = 0f;
                }
            }

            // WaitForEndOfFrame resumes on every rendered frame, whatever the time scale.
            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }
}
