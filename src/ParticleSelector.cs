/*
 * Shows one button per listed object. A click deactivates and clears every listed particle system,
 * then activates the chosen one, so only one plays at a time.
 */
using UnityEngine;

public class ParticleSelector : MonoBehaviour
{
    public GameObject[] splineParticleSystems;
    private Vector2 scrollPosition;

    private void OnGUI()
    {
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);

        foreach (var splineParticleSystem in splineParticleSystems)
        {
            if (GUILayout.Button(splineParticleSystem.name))
            {
                foreach (var system in splineParticleSystems)
                {
                    system.SetActive(false);
                    system.GetComponent<ParticleSystem>().Clear();
                }

                splineParticleSystem.SetActive(true);
            }
        }

        GUILayout.EndScrollView();
    }
}
