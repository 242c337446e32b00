/*
 * PlayMaker action that freezes the current spin's freeze-line cells with a shared
 * StarburstFreezer and finishes once 80% of the returned effect duration has passed.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Multi slot")]
public class ShowStarburstLine : GameStateFsmAction
{
    private float time;
    private float startTime;
    private static Freezer freezer;

    #region Overrides

    private static Freezer Freezer
    {
        get
        {
            if (freezer == null || freezer.Controller == null)
            {
                freezer = new StarburstFreezer(slotsController);
            }
            return freezer;
        }
    }

    public override void OnEnter()
    {
        GameLogicWrapper gameLogic = GameContext.GameLogic;
        SpinResult spinResult = gameLogic.SpinResult;
        GameLogic.GameWinCellRecord[] cells = spinResult.FreezeLine.cells;
        // Example: a 2-second effect gives a 1.6-second wait, and a return of 0 finishes on the
        // first update in which time has advanced.
        time = Freezer.FreezeCards(cells) * 0.8f;
        startTime = Time.time;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (Time.time - startTime > time)
        {
            FinishState();
        }
    }

    #endregion
}
