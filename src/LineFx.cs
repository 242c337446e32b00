/*
 * Particle effect placed at the moving tip of a drawn line. Show plays and Hide stops each of its
 * particle systems, and the transform is cached on first access.
 */
using UnityEngine;

public class LineFx : MonoBehaviour
{
    [SerializeField]
    protected ParticleSystem[] particles;
    private Transform cachedTransform;

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }

            return cachedTransform;
        }
    }

    public void Show()
    {
        foreach (var ps in particles)
        {
            ps.Play();
        }
    }

    public void Hide()
    {
        foreach (var ps in particles)
        {
            ps.Stop();
        }
    }
}
