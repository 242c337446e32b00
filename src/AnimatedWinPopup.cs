/*
 * Shows a win amount on an optional odometer, plays a sound and the popup's default animation
 * clip, then hides itself once that clip's length has passed. Hiding sets IsShown false and raises
 * Hided at once, fades the sound out over half a second, and deactivates the view one second
 * later. Show ignores calls while IsShown is true and stops all coroutines, so a pending
 * deactivation from an earlier hide cannot switch off a newly shown view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;


public class AnimatedWinPopup : MonoBehaviour
{
    [SerializeField]
    protected Animation animator;
    [SerializeField]
    protected ResizebleOdometer odometer;
    [SerializeField]
    protected string soundKey;
    [SerializeField]
    protected GameObject view;

    public event Action Hided;

    public bool IsShown { get; set; }

    public virtual void Hide()
    {
        StartCoroutine(HideCoroutine());
    }

    public virtual void Show(long value)
    {
        if (IsShown) return;

        StopAllCoroutines();

        IsShown = true;
        view.SetActive(true);
        if (odometer != null)
        {
            odometer.ShowNumber(value);
        }
        AudioManager.PlaySound(soundKey);
        if (animator != null)
        {
            // The auto-hide delay equals the default clip length; without an animator, nothing
            // calls Hide and the popup stays up.
            float time = animator.clip.length;
            animator.Play();
            StartCoroutine(Wait(time));
        }
    }

    protected void OnHided()
    {
        Action handler = Hided;
        if (handler != null) handler();
    }

    private IEnumerator HideCoroutine()
    {
        if (IsShown)
        {
            IsShown = false;
            OnHided();
            float hideTime = 0.5f;         
            MasterAudio.FadeOutAllOfSound(soundKey, hideTime);
            yield return new WaitForSeconds(1f);
            view.SetActive(false);
        }
    }

    protected IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
        Hide();
    }
}
