/*
 * Starts the real-time playback coroutine for this object's default clip whenever the component is
 * enabled, and stops it on disable, so each enable plays the clip again from the beginning.
 */
using UnityEngine;

/// <summary>
/// Ignore time scale of animation if time scale equals 0. 
/// </summary>
/// <remarks>
/// Warning: experimental or internal test component.
/// </remarks>
[RequireComponent(typeof(Animation))]
public class IgnoreTimeScaleAnimation : MonoBehaviour
{
    private Animation cachedAnimation;

    public Animation CachedAnimation
    {
        get
        {
            if (cachedAnimation == null)
            {
                cachedAnimation = GetComponent<Animation>();
            }

            return cachedAnimation;
        }
    }

    protected void OnDisable()
    {
        StopAllCoroutines();
    }

    protected void OnEnable()
    {
        if (CachedAnimation != null)
        {
            Play();
        }
    }

    protected void Start()
    {
        // OnEnable runs before Start and fills the cache through CachedAnimation, so this check
        // keeps the clip from being started a second time.
        if (cachedAnimation == null) // If not started by OnEnable()
        {
            Play();
        }
    }

    private void Play()
    {
        StartCoroutine(CachedAnimation.PlayAnimationIgnoreTimeScaleCoroutine(CachedAnimation.clip.name));
    }
}
