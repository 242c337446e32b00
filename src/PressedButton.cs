/*
 * A UIButton that fires its onClick delegates on press-down instead of on release; OnClick is
 * emptied so they do not fire twice.
 */
using UnityEngine;

public class PressedButton : UIButton
{
    protected override void OnClick()
    {
    }

    protected override void OnPress(bool pressed)
    {
        base.OnPress(pressed);

        // The current == null test keeps a press that happens while another button event is
        // running from re-entering.
        if (pressed && current == null && isEnabled)
        {
            UIButton.current = this;
            EventDelegate.Execute(onClick);
            UIButton.current = null;
        }
    }
}
