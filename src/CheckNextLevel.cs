/*
 * Refreshes the diamonds view on entry and waits for the level popup to hide if a new level was
 * reached; otherwise it finishes. After the level popup hides, it shows at most one follow-up
 * popup: the rate popup first, then the Google+ popup. Each of these is shown only once, as
 * recorded by a persisted flag. OnUpdate polls the IsShowing flag of the launched popup and
 * finishes when that popup has closed.
 */
using GameLogic;
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Multi slot")]
public class CheckNextLevel : GameStateFsmAction
{
    private const int GOOGLE_PLUS_POPUP_LEVEL = 7;
    private bool launchRatePopup;
    private bool launchGooglePlusPopup;
    private GooglePlusPopup googlePlusPopup;

    public override void OnEnter()
    {
        base.OnEnter();
        // Both flags are reset on each entry so that a popup launched during an earlier visit
        // cannot finish this visit from OnUpdate.
        launchRatePopup = false;
        launchGooglePlusPopup = false;
        diamondsController.UpdateView();
        if (diamondsController.CheckNewLevel())
        {
            // Finishing is deferred until the level popup hides, and LevelPopupOnHided removes
            // this subscription itself.
            levelPopup.Hided += LevelPopupOnHided;
        }
        else
        {
            FinishState();
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (launchRatePopup && !ratePopup.IsShowing)
        {
            FinishState();
        }

        if (launchGooglePlusPopup && !googlePlusPopup.IsShowing)
        {
            FinishState();
        }
    }

    private void LevelPopupOnHided()
    {
        levelPopup.Hided -= LevelPopupOnHided;

        if (GameLogic.Diamonds.CurrentLevel == 2)
        {
            SlibBridge.LevelTwoAcheved();
        }

        // If a game unlocks at this level, both follow-up popups are skipped. Otherwise the
        // short-circuit tries the Google+ popup only when the rate popup is not shown. For
        // example, at level 7, with the rate popup already recorded and the network reachable, the
        // Google+ popup is shown.
        if (!UnlockNewGame())
        {
            if (!CheckRatePopup() && !CheckGooglePlusPopup())
            {
                FinishState();
            }
        }
        else
        {
            FinishState();
        }
    }

    private bool CheckGooglePlusPopup()
    {
        if (GameLogic.Diamonds.CurrentLevel >= GOOGLE_PLUS_POPUP_LEVEL && !PopupWasShown("googlePlusPopup") &&
            Application.internetReachability != NetworkReachability.NotReachable)
        {
            launchGooglePlusPopup = true;
            googlePlusPopup = PopupsManager.Instance.googlePlusPopup;
            googlePlusPopup.Show();
            ShowPopup("googlePlusPopup");
            return true;
        }

        return false;
    }

    private bool CheckRatePopup()
    {
        // Offered from level 5 onward, two levels before the Google+ popup threshold.
        if (GameLogic.Diamonds.CurrentLevel >= 5 && !PopupWasShown("ratePopup"))
        {
            launchRatePopup = true;
            ratePopup.Show();
            ShowPopup("ratePopup");
            return true;
        }

        return false;
    }

    private bool PopupWasShown(string popupName)
    {
        // A missing key yields -1, so only a stored value above zero counts as shown.
        return PersistenceManager.GetInt(popupName, -1) > 0;
    }

    private void ShowPopup(string popupName)
    {
        // The flag is saved immediately so the popup counts as shown even if no later save
        // happens.
        PersistenceManager.SetInt(popupName, 1);
        PersistenceManager.Save();
    }

    private bool UnlockNewGame()
    {
        // Looks up unlockable games by GameLogic.CurrentLevel, not by Diamonds.CurrentLevel; any
        // non-empty result counts as an unlock.
        var lastSpinLevel = GameLogic.CurrentLevel;
        var gameFlow = GameContext.GameFlow;
        var unlokableGames = gameFlow.GetGamesWithLevel(lastSpinLevel);
        return unlokableGames.Count > 0;
    }
}
