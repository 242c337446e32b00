/*
 * Resets the support form on Show. On submit, it sends the comment and e-mail text through
 * EMail.SendSupport, reports any failure as an event instead of letting the exception propagate,
 * and raises Hided either way so the menu closes.
 */
using System;
using UnityEngine;

/// <summary>
/// Controller for menu component. Handles callback support information sender.
/// </summary>
public class SupportMenuController : MonoBehaviour
{
    [SerializeField]
    protected UIInput comments;
    [SerializeField]
    protected UIInput mail;


    public event Action Hided;


    public void Show()
    {
        comments.value = comments.defaultText;
    }

    #region Event handlers

    public void SubmitButtonClick()
    {
        try
        {
            EMail.SendSupport(comments.value, mail.value);
        }
        catch
        {
            SlibBridge.SendEvent("Failed to send mail", 111L);
        }

        OnHided();
    }

    #endregion

    private void OnHided()
    {
        var handler = Hided;

        if (handler != null)
        {
            handler();
        }
    }
}
