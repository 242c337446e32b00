/*
 * Wraps a UIButton as a doubler button that can be switched on and off. Clicks are forwarded to
 * the Click event. IsEnabled sets the button state, tweens the child labels to the button's
 * default or disabled colour, and starts or stops a pulsing scale tween. Start wires the click
 * delegate and applies the current state; before Start, button is null, so setting IsEnabled then
 * applies only the scale tween.
 */
using System;
using UnityEngine;

public class DoublerButtonController : MonoBehaviour
{
    private UIButton button;

    private Transform cachedTransform;
    
    private UILabel[] labels;

    private TweenScale tween;
    private bool isEnabled = true;

    public event Action Click;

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

    public bool IsEnabled
    {
        get
        {
            return isEnabled;
        }
        set
        {
            isEnabled = value;
            Enable(isEnabled);
        }
    }

    protected void Start()
    {
        labels = GetComponentsInChildren<UILabel>(true);
        button = GetComponent<UIButton>();
        GameObjectUtility.SetEventDelegate(button, OnButtonClick);
        Enable(IsEnabled);
    }

    protected void OnButtonClick()
    {
        // The delegate is copied before the null check, so a handler that unsubscribes between the
        // check and the call cannot cause a null call.
        Action click = Click;
        if (click != null)
        {
            click();
        }
    }

    private void Enable(bool enable)
    {
        if (button != null)
        {
            button.isEnabled = enable;
        }
        EnableLabels(enable);
        EnableScaleTween(enable);
    }

    private void EnableLabels(bool enable)
    {
        // Labels are cached in Start along with the button, so this button check also keeps labels
        // from being read while still null.
        if (button != null)
        {
            var color = enable ? button.defaultColor : button.disabledColor;
            foreach (var label in labels)
            {
                TweenColor.Begin(label.gameObject, 0.15f, color);
            }
        }
    }

    private void EnableScaleTween(bool enable)
    {
        if (enable == true)
        {
            // Scales toward 1.1 over one second, and PingPong makes it swing back and forth as a
            // continuous pulse.
            tween = TweenScale.Begin(gameObject, 1f, Vector3.one * 1.1f);
            tween.style = UITweener.Style.PingPong;
        }
        else
        {
            // Scale is reset to 1, so a pulse stopped midway does not leave the button enlarged.
            CachedTransform.localScale = Vector3.one;
            if (tween != null)
            {
                tween.enabled = false;
            }
        }
    }
}
