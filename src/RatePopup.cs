/*
 * Rating prompt with two faces in one popup: the rate view, with Excellent and Terrible, and the
 * what-to-change feedback view. Excellent hides this popup, then shows RateUsPopup. Terrible plays
 * the hide animation, swaps to the feedback view and plays the show animation. Submit mails the
 * typed text and No closes. IsShowing also counts rateUsPopup, so the flow reads as showing while
 * the follow-up is up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RatePopup : AnimatedPopup
{
    [SerializeField]
    protected UIButton buttonExcellent;
    [SerializeField]
    protected UIButton buttonTerrible;
    [SerializeField]
    protected UIInput input;
    [SerializeField]
    protected GameObject rate;
    [SerializeField]
    protected RateUsPopup rateUsPopup;
    [SerializeField]
    protected GameObject whatChange;
    [SerializeField]
    protected UIButton whatChangeNoButton;
    [SerializeField]
    protected UIButton whatChangeSubmitButton;

    public override bool IsShowing
    {
        get { return base.IsShowing || rateUsPopup.IsShowing; }
    }

    protected override void Start()
    {
        base.Start();
        EventDelegate.Set(buttonExcellent.onClick, GoodAnswer);
        EventDelegate.Set(buttonTerrible.onClick, BadAnswer);
        EventDelegate.Set(whatChangeSubmitButton.onClick, SendFromInput);
        EventDelegate.Set(whatChangeNoButton.onClick, No);
    }

    public override void Show()
    {
        base.Show();
        // Show always resets to the rate view, since a previous run may have left the feedback
        // view active.
        rate.SetActive(true);
        whatChange.SetActive(false);
    }
    
    private void BadAnswer()
    {
        StartCoroutine(ShowWhatChangePopup());
    }

    private void GoodAnswer()
    {
        StartCoroutine(ShowRateUsPopup());
    }

    private void No()
    {
        Hide();
    }

    private void SendFromInput()
    {
        SendMail(input.value);
    }

    private void SendMail(string message)
    {
        try
        {
            // Hide runs in finally, so the popup closes even if EMail.Send throws; the exception
            // still propagates.
            EMail.Send(message);
        }
        finally
        {
            Hide();
        }
    }

    private IEnumerator ShowRateUsPopup()
    {
        yield return StartCoroutine(HideCoroutine());
        rateUsPopup.Show();
        // Clears this popup's own flag after the follow-up is shown. The overridden getter still
        // reports true while rateUsPopup is showing.
        IsShowing = false;
    }

    private IEnumerator ShowWhatChangePopup()
    {
        // Reuses the popup's own hide and show animations to flip between views without closing
        // it.
        float length = animatedComponent[hideAnimationName].clip.length;
        animatedComponent.Play(hideAnimationName);
        yield return new WaitForSeconds(length);

        rate.SetActive(false);
        whatChange.SetActive(true);
        animatedComponent.Play(showAnimationName);
    }
}
