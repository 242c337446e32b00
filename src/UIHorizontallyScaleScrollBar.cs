/*
 * Maps a 0..1 value linearly onto the pixel width of the target sprite, between minXScale and
 * maxXScale.
 */
using UnityEngine;

/// <summary>
/// Custom component for resizing control to value.
/// </summary>
/// <remarks>
/// Warning: experimental or internal test component.
/// Note: used for paylines only.
/// </remarks>
public class UIHorizontallyScaleScrollBar : MonoBehaviour
{
    [SerializeField]
    protected float minXScale;
    [SerializeField]
    protected float maxXScale;

    [SerializeField]
    protected UISprite target;

    private float value;

    public float Value
    {
        get
        {
            return value;
        }
        set 
        {
            // Only the width uses the clamped value; the field keeps the raw input. With min 100
            // and max 300, a value of 0.5 gives width 200, and 1.5 gives 300 while Value still
            // returns 1.5.
            var newValue = Mathf.Clamp01(value);
            var newXScale = minXScale + (maxXScale - minXScale) * newValue;
            target.width = (int)newXScale;

            this.value = value; 
        }
    }
}
