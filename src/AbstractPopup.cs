/*
 * Shows or hides a UI element by playing a named clip on its Animation component and an optional
 * sound. A coroutine waits for that clip's length, then calls OnShowed or OnHided. Awake caches
 * the Animation, so Show and Hide depend on it having run first.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Abstract popup
/// </summary>
public class AbstractPopup : MonoBehaviour
{
    #region Variables
    public string AnimationShow;

    public string AnimationHide;

    public string SoundShow;

    public string SoundHide;

    public System.Action OnShowed;

    public System.Action OnHided;

    protected Animation animationCached;
    #endregion

    #region Properties
    #endregion

    #region Methods
    #region CRUD Methods
    private void Awake()
    {
        animationCached = GetComponent<Animation>();
    }
    #endregion

    #region Behaviour Methods
    public void Show()
    {
        animationCached.Play(AnimationShow);
        Play(SoundShow);
        // The clip's length sets the delay, so the callback fires when the show animation ends.
        // For example, a 0.5 s clip calls OnShowed after 0.5 s.
        StartCoroutine(Wait(animationCached.GetClip(AnimationShow).length, OnShowed));
    }

    public void Hide()
    {
        animationCached.Play(AnimationHide);
        Play(SoundHide);
        StartCoroutine(Wait(animationCached.GetClip(AnimationHide).length, OnHided));
    }

    /// <summary>
    /// A null or empty sound name plays nothing, so a popup can show or hide silently.
    /// </summary>
    private void Play(string name)
    {
        if (!string.IsNullOrEmpty(name))
        {
            AudioManager.PlaySound(name);
        }
    }
    #endregion

    /// <summary>
    /// A null callback is allowed; the wait still runs but nothing is called.
    /// </summary>
    private IEnumerator Wait(float time, Action OnComplete)
    {
        yield return new WaitForSeconds(time);

        if (OnComplete != null)
            OnComplete();
    }
    #endregion
}
