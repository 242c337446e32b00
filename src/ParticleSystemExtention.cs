/*
 * Advances a particle system by hand with Simulate, using the real seconds measured between
 * frames, so it does not depend on Time.timeScale. A system that does not loop runs for one
 * duration and is then stopped and cleared. A looping one runs until the caller stops the
 * coroutine.
 */
using System.Collections;
using UnityEngine;

public static class ParticleSystemExtention
{
    public static IEnumerator PlayParticlesIgnoreTimeScaleCoroutine(this ParticleSystem particleSystem, bool withChildren)
    {
        bool  isPlaying = true;
        float progressTime = 0f;
        float timeAtLastFrame = Time.realtimeSinceStartup;
        float duration = particleSystem.duration;
        var   speed = 1f;

        while (isPlaying)
        {
            var timeAtCurrentFrame = Time.realtimeSinceStartup;
            var deltaTime = timeAtCurrentFrame - timeAtLastFrame;
            timeAtLastFrame = timeAtCurrentFrame;
            progressTime += deltaTime;
            // restart is false, so each call continues the simulation from its current state
            // instead of starting over.
            particleSystem.Simulate(speed * deltaTime, withChildren, false);

            if (progressTime >= duration)
            {
                if (!particleSystem.loop)
                {
                    isPlaying = false;
                }
                else
                {
                    progressTime = 0f;
                }
            }

            yield return new WaitForEndOfFrame();
        }

        particleSystem.Stop(withChildren);
        particleSystem.Clear(withChildren);

        yield return null;
    }
}
