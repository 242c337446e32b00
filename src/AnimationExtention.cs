using System.Collections;
using UnityEngine;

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
