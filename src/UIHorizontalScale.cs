/*
 * Shrinks the object uniformly when the screen is narrower than the aspectX:aspectY ratio and
 * keeps it at unit scale otherwise. It recomputes every frame, in play and edit mode, so
 * resolution changes take effect at once.
 */
using UnityEngine;

/// <summary>
/// Resize transform of the object (scale) to fit horizontal aspect(4x3 by default).
/// </summary>
/// <remarks>
/// Warning: NGUI support component. 
/// </remarks>
[ExecuteInEditMode]
public class UIHorizontalScale : MonoBehaviour
{
    public float aspectX = 4f;
    public float aspectY = 3f;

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

    protected void Start()
    {
        ChangeScale();
    }

    protected void Update()
    {
        ChangeScale();
    }

    private void ChangeScale()
    {
        var startAspect = aspectX / aspectY;
        var endAspect = Screen.width * 1f / Screen.height;

        float scale;

        // Example: 4:3 gives 1.333. On a 1024x1024 screen the ratio is 1, so scale is 1 / 1.333 =
        // 0.75. A 16:9 screen is wider than 4:3 and gets 1.
        if (startAspect > endAspect)
        {
            scale = (endAspect / startAspect);
        }
        else
        {
            scale = 1f;
        }

        Vector3 transformScale = CachedTransform.localScale;

        // localScale is written only when x or y differs, and z gets the same value.
        if (Mathf.Abs(transformScale.x - scale) > float.Epsilon ||
            Mathf.Abs(transformScale.y - scale) > float.Epsilon)
        {
            CachedTransform.localScale = new Vector3(scale, scale, scale);
        }
    }

    private bool IsEditMode()
    {
        return Application.isEditor && !Application.isPlaying;
    }
}
