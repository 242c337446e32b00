/*
 * Runs the invite-friends step of an action chain and builds up a coin Prize along the way. It
 * starts only with a network connection and no invites sent in the wrapper's recent window. In
 * that case it shows an offer popup chosen by location. Accepting either invites right away or
 * logs in first. A first login adds prizeForLogin, while a returning user's login adds nothing.
 * Each invited friend adds prizeForUser, and a confirmation popup then shows the total before the
 * chain moves on. Failures and a closed offer popup end the action with whatever Prize has built
 * up so far.
 */
using System;

public class InviteAction : PrizeAction
{
    private readonly IFacebookWrapper facebook;

    private readonly PopupsManager.FacebookPopups.OfferPopup invitesOfferPopup;
    private readonly Location location;
    private readonly long prizeForUser;

    private readonly PopupsManager.FacebookPopups.PurchaseConfirmationPopup invitesConfirmationPopup;
    /// <summary>
    /// This field is not readonly because a returning user's login prize is zeroed when the offer
    /// is accepted.
    /// </summary>
    private long prizeForLogin;
    private readonly string prizeText;

    public InviteAction(IFacebookWrapper facebook, PopupsManager.FacebookPopups facebookPopups, long prizeForUser, long prizeForLogin , Location location, string prizeText)
    {
        this.facebook = facebook;
        this.prizeForUser = prizeForUser;
        this.prizeForLogin = prizeForLogin;
        this.location = location;
        this.prizeText = prizeText;
        // The popup is chosen in the constructor, so an unsupported location throws when the
        // action is created, not when it runs.
        invitesOfferPopup = GetOfferPopup(facebookPopups);
        invitesConfirmationPopup = facebookPopups.invitesConfirmationPopup;
    }

    public override void Execute()
    {
        if (CanInvite())
        {
            invitesOfferPopup.Accepted += InvitesOfferPopup_Accepted;
            invitesOfferPopup.Hided += InvitesOfferPopup_Hided;
            invitesOfferPopup.Show(prizeForUser, location, prizeText);
        }
        else
        {
            InvokeNextActions();
        }
    }

    private void Facebok_InviteFailed(string error)
    {
        facebook.Invited -= Facebook_Invited;
        facebook.InviteFailed -= Facebok_InviteFailed;
        // An invite failure does not undo a login prize that was already added.
        SlibBridge.SendEvent(string.Format("facebook_invite_failed_{0}_{1}", location, error), 0);
        InvokeNextActions();
    }

    private void Facebook_Invited(int count)
    {
        facebook.Invited -= Facebook_Invited;
        facebook.InviteFailed -= Facebok_InviteFailed;
        SlibBridge.SendEvent(string.Format("invite_{0}", location), count);
        // Three friends at 250 each add 750. After a first login worth 1000, the total is 1750.
        Prize += count * prizeForUser;
        invitesConfirmationPopup.Hided += Popup_Hided;
        invitesConfirmationPopup.Show(Prize, string.Format("{0} FRIENDS INVITED", count));
    }

    private void Facebook_LoginFailed(string error)
    {
        facebook.LoginFailed -= Facebook_LoginFailed;
        facebook.LoginSucceed -= Facebook_LoginSucceed;
        SlibBridge.SendEvent(string.Format("facebook_connect_failed_{0}_{1}", location, error), 0);
        InvokeNextActions();
    }

    private void Facebook_LoginSucceed()
    {
        facebook.LoginFailed -= Facebook_LoginFailed;
        facebook.LoginSucceed -= Facebook_LoginSucceed;
        SlibBridge.SendEvent(string.Format("connect_{0}", location), 0);
        // The prize is added before Invite runs, so a later invite failure still keeps it.
        Prize += prizeForLogin;
        Invite();
    }

    private void InvitesOfferPopup_Accepted()
    {
        invitesOfferPopup.Accepted -= InvitesOfferPopup_Accepted;
        invitesOfferPopup.Hided -= InvitesOfferPopup_Hided;
        if (facebook.IsAuntificated)
        {
            Invite();
        }
        else
        {
            if (facebook.WasFacebookLogin)
            {
                // A user who has logged in before gets no login prize, even if they were logged
                // out since.
                prizeForLogin = 0;
            }

            facebook.LoginFailed += Facebook_LoginFailed;
            facebook.LoginSucceed += Facebook_LoginSucceed;
            facebook.Login();
        }
    }

    private void InvitesOfferPopup_Hided()
    {
        invitesOfferPopup.Accepted -= InvitesOfferPopup_Accepted;
        invitesOfferPopup.Hided -= InvitesOfferPopup_Hided;
        InvokeNextActions();
    }

    private void Popup_Hided()
    {
        invitesConfirmationPopup.Hided -= Popup_Hided;
        InvokeNextActions();
    }

    private bool CanInvite()
    {
        return UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable
                && facebook.GetExcludeIds().Length == 0;
    }

    private PopupsManager.FacebookPopups.OfferPopup GetOfferPopup(PopupsManager.FacebookPopups popups)
    {
        switch (location)
        {
            case (Location.dozer):
                return popups.invitesOfferPopupDozer;
            case Location.start:
            case Location.ninja:
            case Location.buy_coins:
            case Location.out_of_coins:
                return popups.invitesOfferPopup;
            default:
                // Any location not listed above causes this exception.
                throw new ArgumentOutOfRangeException();
        }
    }

    private void Invite()
    {
        // The dialog title shows the per-friend prize, for example "1 Friend = 250 Coins".
        string title = string.Format("1 Friend = {0} Coins", prizeForUser);
        string message = "Come play this great game!";
        facebook.Invited += Facebook_Invited;
        facebook.InviteFailed += Facebok_InviteFailed;
        facebook.Invite(title, message);
    }
}
