/*
 * Win popup that plays named show and hide clips and closes only through ButtonClick. Hide is
 * overridden to do nothing, so the timed Wait from Show ends without closing it. ButtonClick
 * clears IsShown and stops pending coroutines. It then plays the hiding sound, plays the hide clip
 * while fading the win sound over the clip's length, deactivates the view and raises Hided after
 * that.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;
using System.Collections.Generic;


public class PopupWithButton : AnimatedWinPopup
{
    [SerializeField]
    protected string hideAnimationClipName;
    [SerializeField]
    protected string showAnimationClipName;
    [SerializeField]
    protected string soundKeyForHiding = "PopupHiding";

    public void ButtonClick()
    {
        // A click while hidden, or a second click during hiding, does nothing because IsShown is
        // already false.
        if (!IsShown) return;

        IsShown = false;
        StopAllCoroutines();
        StartCoroutine(HideCoroutine());
    }

    public override void Show(long value)
    {
        if (IsShown) return;

        IsShown = true;
        view.SetActive(true);
        if (odometer != null)
        {
            odometer.ShowNumber(value);
        }
        AudioManager.PlaySound(soundKey);
        if (animator != null)
        {
            // The show clip's length starts the base Wait, which ends in the empty Hide.
            float time = animator[showAnimationClipName].length;
            animator.Play(showAnimationClipName);
            StartCoroutine(Wait(time));
        }
    }

    public override void Hide()
    {
    }

    /// <summary>
    /// This declaration hides the base class's private HideCoroutine; ButtonClick runs this
    /// version.
    /// </summary>
    protected IEnumerator HideCoroutine()
    {
        if (!string.IsNullOrEmpty(soundKeyForHiding))
        {
            AudioManager.PlaySound(soundKeyForHiding);
        }
        // Without an animator, hideTime stays 0, so the fade and the wait are immediate.
        float hideTime = 0f;
        if (animator != null)
        {
            hideTime = animator[hideAnimationClipName].length;
            animator.Play(hideAnimationClipName);
        }
        MasterAudio.FadeOutAllOfSound(soundKey, hideTime);
        yield return new WaitForSeconds(hideTime);
        view.SetActive(false);
        OnHided();
    }
}
