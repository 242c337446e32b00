/*
 * Effect that switches its panel to soft clipping when taken into use and turns clipping off when
 * hidden, in each case after the base behaviour has run.
 */
using UnityEngine;

public class StarburstEffect : AnimationEffect
{
    [SerializeField]
    protected UIPanel clippingPanel;

    public override void Hide()
    {
        base.Hide();
        clippingPanel.clipping = UIDrawCall.Clipping.None;
    }

    public override void Use()
    {
        base.Use();
        clippingPanel.clipping = UIDrawCall.Clipping.SoftClip;
    }
}
