/*
 * Drives an Animation state frame by frame from real seconds measured with
 * Time.realtimeSinceStartup, not from scaled game time. The coroutine is started by
 * IgnoreTimeScaleAnimation. It ends by itself for states that do not loop; looping states keep
 * going until the caller stops the coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Waits for realtime when necessary.
/// </summary>
/// <remarks>
/// Warning: predicted to be deprecated.
/// </remarks>
public static class AnimationExtention
{
	public static IEnumerator PlayAnimationIgnoreTimeScaleCoroutine(this Animation animationComponent, string clipName)
	{
		AnimationState currState = animationComponent[clipName];
		bool isPlaying = true;
		float progressTime = 0.0f;

		animationComponent.Play(clipName);

		float timeAtLastFrame = Time.realtimeSinceStartup;

		while (isPlaying)
		{
			float timeAtCurrentFrame = Time.realtimeSinceStartup;
			float deltaTime = timeAtCurrentFrame - timeAtLastFrame;
			timeAtLastFrame = timeAtCurrentFrame;

			progressTime += deltaTime;
			currState.normalizedTime = progressTime / currState.length;
			animationComponent.Sample();
			if (progressTime >= currState.length)
			{
				if (currState.wrapMode != WrapMode.Loop)
				{
					isPlaying = false;
				}
				else
				{
					progressTime = 0.0f;
				}
			}

			yield return new WaitForEndOfFrame();
		}

		yield return null;
	}
}
