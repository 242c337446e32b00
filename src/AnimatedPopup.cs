using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Popup whose view is shown and hidden by clips of an Animation that sits on the view (a child of
/// the popup, so that the popup's coroutines outlive the hidden view). The close button hides it;
/// Hided is raised when the hide clip has ended.
/// </summary>
public class AnimatedPopup : MonoBehaviour
{
    #region Variables
    private const string SoundHide = "PopupHiding";

    private const string SoundShow = "PopupShowing";

    [SerializeField]
    protected Animation animatedComponent;
    [SerializeField]
    protected UIButton closeButton;
    [SerializeField]
    protected string hideAnimationName = "Hide";
    [SerializeField]
    protected string showAnimationName = "Show";

    private bool isHiding;

    private bool isShowing;
    #endregion

    #region Events
    public event Action Hided;
    #endregion

    #region Properties
    public virtual bool IsShowing
    {
        get { return isShowing; }
        protected set { isShowing = value; }
    }
    #endregion

    #region Methods
    protected virtual void Start()
    {
        if (closeButton != null)
        {
            EventDelegate.Set(closeButton.onClick, Hide);
        }
    }

    public virtual void Show()
    {
        StopAllCoroutines();
        isHiding = false;
        IsShowing = true;
        animatedComponent.gameObject.SetActive(true);
        animatedComponent.Play(showAnimationName);
        AudioManager.PlaySound(SoundShow);
    }

    public virtual void Hide()
    {
        if (isShowing && !isHiding)
        {
            isHiding = true;
            StartCoroutine(HideAndNotify());
        }
    }

    protected IEnumerator HideCoroutine()
    {
        AudioManager.PlaySound(SoundHide);
        animatedComponent.Play(hideAnimationName);
        yield return new WaitForSeconds(animatedComponent[hideAnimationName].length);
        animatedComponent.gameObject.SetActive(false);
    }

    private IEnumerator HideAndNotify()
    {
        yield return StartCoroutine(HideCoroutine());
        isHiding = false;
        IsShowing = false;
        OnHided();
    }

    private void OnHided()
    {
        Action handler = Hided;
        if (handler != null) handler();
    }
    #endregion
}
