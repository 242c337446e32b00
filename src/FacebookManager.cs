/*
 * A singleton entry point for Facebook connect and invite flows. UniqueAwake creates the wrapper
 * and turns supportFacebook on only when an app id is configured. Every public method returns
 * early when it is off. Each request builds a prize action and chains it to a follow-up step. That
 * step breaks the action's connections and raises RequestFinished with the prize it earned.
 * Starting a new request of the same kind first breaks the previous action. Start activates the
 * app once per package after the wrapper has initialized.
 */
using System;
using UnityEngine;

public class FacebookManager : BaseGenericSingleton<FacebookManager>
{
    public event Action<long> RequestFinished;
    public bool supportFacebook;

    private ConnectAction connectAction;
    private IFacebookWrapper facebook;
    private InviteAction inviteAction;
    private PopupsManager.FacebookPopups popups;

    protected void Start()
    {
        if (!supportFacebook)
            return;

        popups = BaseGenericSingleton<PopupsManager>.Instance.facebookPopups;
        // The facebook field is set only when supportFacebook is true, which is why this guard has
        // to come first.
        if (facebook.IsInitialized)
        {
            ActivateApp();
        }
        else
        {
            facebook.Initialized += ActivateApp;
        }
    }

    public void Connect(Location location)
    {
        if (!supportFacebook)
            return;

        // The connect prize scales with the current maximum bet, so a max bet of 50 gives 1000
        // coins.
        long connectPrize = 20 * GameContext.GameLogic.Bet.MaxBet;
        Connect(connectPrize, location);
    }

    private void Connect(long connectPrize, Location location)
    {
        if (!supportFacebook)
            return;

        if (connectAction != null)
        {
            // A still-running earlier connect flow is detached before its field is replaced.
            connectAction.BreakConnections();
        }

        connectAction = new ConnectAction(facebook, popups, connectPrize, location);
        var postExecuting = new FunctionalityAction(() => ProcessPrizes(connectAction));
        // The follow-up runs only after the connect action invokes its next actions. That happens
        // on every path: success, failure, a closed popup, or no network.
        new LinearMultyAction(connectAction, postExecuting).Execute();
    }

    public void Invite(Location location)
    {
        if (!supportFacebook)
            return;

        long maxBet = GameContext.GameLogic.Bet.MaxBet;
        long connectPrize = 20 * maxBet;
        // With a max bet of 50, a login through the invite flow is worth 1000 and each invited
        // friend is worth 250.
        long userPrize = 5 * maxBet;
        Invite(connectPrize, userPrize, location);
    }

    public void Invite(long connectPrize, long prizeForUser, Location location, string prizeText = "FREE COINS")
    {
        if (!supportFacebook)
            return;

        if (inviteAction != null)
        {
            inviteAction.BreakConnections();
        }

        inviteAction = new InviteAction(facebook, popups, prizeForUser, connectPrize, location, prizeText);
        var postExecuting = new FunctionalityAction(() => ProcessPrizes(inviteAction));
        new LinearMultyAction(inviteAction, postExecuting).Execute();
    }

    public void Logout()
    {
        if (!supportFacebook)
            return;

        facebook.Logout();
    }

    private void ActivateApp()
    {
        string bundle = SlibBridge.GetPackageName();
        string key = "FacebookActivateApp" + bundle;
        // The flag key includes the package name, so ActivateApp is sent once per package and
        // later starts skip it.
        if (PersistenceManager.GetInt(key, 0) == 0)
        {
            facebook.ActivateApp();
            PersistenceManager.SetInt(key, 1);
            PersistenceManager.Save();
        }
    }

    protected override void UniqueAwake()
    {
        base.UniqueAwake();
        // An empty or missing app id leaves both supportFacebook and facebook unset. The first is
        // then false only if the inspector did not set it.
        if (!string.IsNullOrEmpty(FBSettings.AppId))
        {
            supportFacebook = true;
            facebook = new FacebookWrapper();
        }
    }

    private void OnRequestFinished(long prize)
    {
        var handler = RequestFinished;
        if (handler != null)
        {
            handler(prize);
        }
    }

    private void ProcessPrizes(PrizeAction action)
    {
        // Connections are broken before the prize is reported, so RequestFinished handlers cannot
        // trigger callbacks from the finished action.
        action.BreakConnections();
        OnRequestFinished(action.Prize);
    }
}
