/*
 * Starts or stops every particle system under the nearest EffectSettings whenever that effect's
 * IsVisible flag changes. Start finds the EffectSettings, collects its particle systems and
 * records the current visibility. Update compares against that recorded value each frame, so Play
 * or Stop runs only on a change.
 */
using UnityEngine;

public class FadeInOutParticles : MonoBehaviour
{
    private EffectSettings effectSettings;
    private ParticleSystem[] particles;
    private bool oldVisibleStat = false;

    /// <summary>
    /// Searches each ancestor's subtree, starting at the parent and climbing one level per call
    /// until an EffectSettings turns up; at the root the field stays null.
    /// </summary>
    private void GetEffectSettingsComponent(Transform tr)
    {
        Transform currentTransform = tr.parent;
        if (currentTransform != null)
        {
            effectSettings = currentTransform.GetComponentInChildren<EffectSettings>();
            if (effectSettings == null)
            {
                GetEffectSettingsComponent(currentTransform.transform);
            }
        }
    }

    void Start()
    {
        GetEffectSettingsComponent(transform);
        particles = effectSettings.GetComponentsInChildren<ParticleSystem>();
        oldVisibleStat = effectSettings.IsVisible;
    }

    void Update()
    {
        if (effectSettings.IsVisible != oldVisibleStat)
        {
            if (effectSettings.IsVisible)
            {
                foreach (ParticleSystem ps in particles)
                {
                    if (effectSettings.IsVisible)
                    {
                        ps.Play();
                        ps.enableEmission = true;
                    }
                }
            }
            else
            {
                foreach (ParticleSystem ps in particles)
                {
                    if (!effectSettings.IsVisible)
                    {
                        ps.Stop();
                        ps.enableEmission = false;
                    }
                }
            }
        }
        oldVisibleStat = effectSettings.IsVisible;
    }

}
