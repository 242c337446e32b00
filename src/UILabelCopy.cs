/*
 * Mirrors another label's text into this label on every widget update. It assigns only when the
 * text differs, so frames with no change leave the label untouched.
 */
using UnityEngine;

/// <summary>
/// Copy the content of one label and put it to another one.
/// </summary>
/// <remarks>
/// Warning: custom NGUI component. Used for animations.
/// </remarks>
public class UILabelCopy : UILabel 
{
    [SerializeField]
    protected UILabel target;

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (target.text != text)
        {
            text = target.text;
        }
    }
}
