/*
 * Copies the public fillAmount onto the UISprite on the same object every LateUpdate, in edit mode
 * too, so an animation can drive the sprite fill.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedFillSprite : MonoBehaviour
{
    private UISprite sprite;
    [Range(0f, 1f)]
    public float fillAmount = 1f;

    protected void OnEnable()
    {
        sprite = GetComponent<UISprite>();
        LateUpdate();
    }

    protected void LateUpdate()
    {
        if (sprite != null)
        {
            sprite.fillAmount = fillAmount;
        }
    }
}
