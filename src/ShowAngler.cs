/*
 * PlayMaker action that, on entering its state, passes the current spin's freeze-line cells to a
 * shared AnglerFreezer and then finishes after a fixed wait. The wait is 3 seconds if any cell was
 * newly frozen and 0.75 seconds otherwise, and with no freeze line the action finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Multi slot")]
public class ShowAngler : GameStateFsmAction
{
    public bool playIdleAnimationFirst;

    private float startTime;
    private float time;
    /// <summary>
    /// Static, so frozen cells persist across state entries; a new freezer is built when none
    /// exists or when the old one's Controller is null.
    /// </summary>
    private static AnglerFreezer freezer;

    private static AnglerFreezer Freezer
    {
        get
        {
            if (freezer == null || freezer.Controller == null)
            {
                freezer = new AnglerFreezer(slotsController);
            }
            return freezer;
        }
    }

    public override void OnEnter()
    {
        GameLogicWrapper gameLogic = GameContext.GameLogic;
        SpinResult spinResult = gameLogic.SpinResult;
        if (spinResult.FreezeLine != null)
        {
            GameLogic.GameWinCellRecord[] cells = spinResult.FreezeLine.cells;
            if (playIdleAnimationFirst)
            {
                // When an advertise line is present the cells play the full freeze animation;
                // otherwise they go straight to idle.
                if (spinResult.AdvertiseLine != null)
                {
                    Freezer.FreezeCards(cells);
                }
                else
                {
                    Freezer.ShowIdle(cells);
                }
            }
            else
            {
                Freezer.FreezeCards(cells);
            }
            // ShowIdle does not reset CountFreezedInCurrentSpin, so on that path the wait depends
            // on the count left by the last FreezeCards call.
            time = Freezer.CountFreezedInCurrentSpin > 0 ? 3f : 0.75f;
            startTime = Time.time;
        }
        else
        {
            FinishState();
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (!needFinish && Time.time - startTime > time)
        {
            FinishState();
        }
    }
}
