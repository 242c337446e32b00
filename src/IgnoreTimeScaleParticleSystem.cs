/*
 * Runs the real-time particle coroutine on this object's ParticleSystem each time the component is
 * enabled and stops it on disable. It follows the same OnEnable-then-Start order as the animation
 * variant.
 */
using UnityEngine;

/// <summary>
/// Ignore time scale of particle system if time scale equals 0. Use playmaker or call methods for play and stop.
/// </summary>
/// <remarks>
/// Warning: experimental or internal test component.
/// </remarks>
[RequireComponent(typeof(ParticleSystem))]
public class IgnoreTimeScaleParticleSystem : MonoBehaviour
{
    /// <summary>
    /// Passed on to Simulate, Stop and Clear, so child particle systems follow the parent when this
    /// is true.
    /// </summary>
    public bool withChildren;

    private ParticleSystem cachedParticleSystem;

    public ParticleSystem CachedParticleSystem
    {
        get
        {
            if (cachedParticleSystem == null)
            {
                cachedParticleSystem = GetComponent<ParticleSystem>();
            }

            return cachedParticleSystem;
        }
    }

    protected void OnDisable()
    {
        StopAllCoroutines();
    }

    protected void OnEnable()
    {
        if (CachedParticleSystem != null)
        {
            Play();
        }
    }

    protected void Start()
    {
        // OnEnable has already filled the cache, so this check keeps the coroutine from starting
        // twice.
        if (cachedParticleSystem == null) // If not started by OnEnable()
        {
            Play();
        }
    }

    private void Play()
    {
        StartCoroutine(CachedParticleSystem.PlayParticlesIgnoreTimeScaleCoroutine(withChildren));
    }


}
