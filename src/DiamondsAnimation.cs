/*
 * Plays a diamond particle burst whose rate scales with size; e.g. maxEmissionRate 20 and size 0.5
 * rounds to 10, giving rate 11, and size 0 still gives 1.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class DiamondsAnimation : MonoBehaviour
{
    [SerializeField] protected int maxEmissionRate;

    public void Show(float size)
    {
        var emissionRate = (int)(maxEmissionRate * size + 0.5f);
        GetComponent<ParticleSystem>().emissionRate = emissionRate + 1;
        GetComponent<ParticleSystem>().Play(true);
    }
}
