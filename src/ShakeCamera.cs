using UnityEngine;

/// <summary>
/// Shakes the camera it sits on for a moment, as when the big coin lands.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    // how long and how far the camera shakes
    private float duration = 0.5f;
    private float amount = 0.1f;

    private Transform transformCached;
    private Vector3 originalPosition;
    private float shakeTime;

    void Awake()
    {
        transformCached = transform;
    }

    public void ShakeIt()
    {
        if (shakeTime <= 0f)
        {
            originalPosition = transformCached.localPosition;
        }
        shakeTime = duration;
    }

    void Update()
    {
        if (shakeTime <= 0f)
        {
            return;
        }
        shakeTime -= Time.deltaTime;
        if (shakeTime > 0f)
        {
            // the shake fades as its time runs out
            Vector2 shake = Random.insideUnitCircle * (amount * shakeTime / duration);
            transformCached.localPosition = originalPosition + new Vector3(shake.x, shake.y, 0f);
        }
        else
        {
            transformCached.localPosition = originalPosition;
            shakeTime = 0f;
        }
    }
}
