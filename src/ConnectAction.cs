/*
 * Runs the connect-to-Facebook step of an action chain and records a coin Prize for it. It skips
 * straight to the next actions when there is no network or the user is already authenticated.
 * Otherwise it waits for the wrapper to initialize. A user who has never logged in sees a connect
 * popup offering the prize, while a returning user goes straight to login. A successful login
 * shows a confirmation popup, and the prize is set when that popup closes. Every event handler
 * unsubscribes itself, so the shared popups and the wrapper hold no references once the action
 * ends.
 */
using UnityEngine;

public class ConnectAction : PrizeAction
{
    private readonly IFacebookWrapper facebook;
    private readonly PopupsManager.FacebookPopups popups;
    private readonly Location location;
    private readonly long prizeValue;

    public ConnectAction(IFacebookWrapper facebook, PopupsManager.FacebookPopups facebookPopups, long prize, Location location)
    {
        this.facebook = facebook;
        popups = facebookPopups;
        prizeValue = prize;
        this.location = location;
    }

    public override void Execute()
    {
        // Without a network the action ends at once, and Prize keeps its current value.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (!facebook.IsInitialized)
            {
                // Make runs once initialization finishes, and Facebook_Initialized removes itself
                // so it runs only once.
                facebook.Initialized += Facebook_Initialized;
            }
            else
            {
                Make();
            }
        }
        else
        {
            InvokeNextActions();
        }
    }

    private void ConnectPopup_Accepted()
    {
        // Both popup handlers are removed whichever way the popup ends, so a later showing of the
        // shared popup does not call back into this action.
        popups.connectPopup.Hided -= ConnectPopup_Hided;
        popups.connectPopup.Accepted -= ConnectPopup_Accepted;
        Login();
    }

    private void Login()
    {
        facebook.LoginSucceed += Facebook_LoginSucceed;
        facebook.LoginFailed += Facebook_LoginFailed;
        facebook.Login();
    }

    private void ConnectConfirmationPopup_Hided()
    {
        popups.connectConfirmationPopup.Hided -= ConnectConfirmationPopup_Hided;
        // Prize is set before InvokeNextActions, so whatever runs next already sees the final
        // value.
        Prize = prizeValue;
        InvokeNextActions();
    }

    private void ConnectPopup_Hided()
    {
        popups.connectPopup.Hided -= ConnectPopup_Hided;
        popups.connectPopup.Accepted -= ConnectPopup_Accepted;
        InvokeNextActions();
    }

    private void Facebook_Initialized()
    {
        facebook.Initialized -= Facebook_Initialized;
        Make();
    }

    private void Facebook_LoginFailed(string error)
    {
        facebook.LoginSucceed -= Facebook_LoginSucceed;
        facebook.LoginFailed -= Facebook_LoginFailed;
        // The analytics event name carries the location and the error text. It is sent with value
        // 0.
        SlibBridge.SendEvent(string.Format("facebook_connect_failed_{0}_{1}", location, error), 0);

        InvokeNextActions();
    }

    private void Facebook_LoginSucceed()
    {
        facebook.LoginSucceed -= Facebook_LoginSucceed;
        facebook.LoginFailed -= Facebook_LoginFailed;
        SlibBridge.SendEvent(string.Format("connect_{0}", location), 0);
        // The confirmation popup is what moves the chain on. InvokeNextActions is called only when
        // it closes.
        popups.connectConfirmationPopup.Hided += ConnectConfirmationPopup_Hided;
        popups.connectConfirmationPopup.Show(prizeValue);
    }

    private void Make()
    {
        if (!facebook.IsAuntificated)
        {
            if (!facebook.WasFacebookLogin)
            {
                popups.connectPopup.Hided += ConnectPopup_Hided;
                popups.connectPopup.Accepted += ConnectPopup_Accepted;
                popups.connectPopup.Show(prizeValue, location);
            }
            else
            {
                Prize = 0;
                Login();
            }
        }
        else
        {
            InvokeNextActions();
        }
    }
}
