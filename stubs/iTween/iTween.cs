// Stand-in for the iTween plug-in (tweening engine): its camera fade, an object of the scene that
// holds the fade's amount (0 clear, 1 covered) and moves it over time on the engine's scaled Time.
// Nothing is drawn.
using UnityEngine;

public class iTween : MonoBehaviour
{
    private static iTween cameraFade;

    private float amount;
    private float from;
    private float to;
    private float time;
    private float passed;

    /// <summary>Adds the fade object to the scene, clear, or returns the one already there.</summary>
    public static GameObject CameraFadeAdd()
    {
        if (cameraFade == null)
            cameraFade = new GameObject("iTween Camera Fade").AddComponent<iTween>();
        return cameraFade.gameObject;
    }

    /// <summary>Moves the fade's amount to that value over that time; nothing without a fade object.</summary>
    public static void CameraFadeTo(float amount, float time)
    {
        if (cameraFade == null)
            return;
        cameraFade.from = cameraFade.amount;
        cameraFade.to = amount;
        cameraFade.time = time;
        cameraFade.passed = 0f;
        if (time <= 0f)
            cameraFade.amount = amount;
    }

    private void Update()
    {
        if (amount == to || time <= 0f)
            return;
        passed += Time.deltaTime;
        amount = Mathf.Lerp(from, to, passed / time);
    }
}
