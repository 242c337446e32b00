/*
 * Decides whether the spin button should stay blocked after a spin. Any one of these makes the
 * answer yes: a notable win class, a level-up, entering or leaving free spins, a freeze line, or a
 * bonus game line. Check is public and static, so ShowSpinningAnimation also uses it when deciding
 * whether a bet ad may be shown.
 */
using GameLogic;
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfNeedToBlockButton : ConditionState
{
	protected override bool Condition()
	{
	    GameLogicWrapper gameLogic = GameContext.GameLogic;
        return Check(gameLogic);
	}

    public static bool Check(GameLogicWrapper gameLogic)
    {
        // Check requires gameLogic.SpinResult to be non-null, because HasWin, HasFreezeLine and
        // WillMiniGame all read from it directly.
        SpinResult spinResult = gameLogic.SpinResult;
        Diamonds diamonds = gameLogic.Diamonds;
        return HasWin(spinResult) ||
               NextLevel(diamonds) ||
               FreeSpinsChange(gameLogic) ||
               HasFreezeLine(gameLogic) ||
               WillMiniGame(gameLogic);
    }

    private static bool FreeSpinsChange(GameLogicWrapper gameLogic)
    {
        return gameLogic.IsEnteringToFreeSpinMode || gameLogic.IsExitingFromFreeSpinMode;
    }

    private static bool HasFreezeLine(GameLogicWrapper gameLogic)
    {
        return gameLogic.SpinResult.FreezeLine != null;
    }

    private static bool HasWin(SpinResult spinResult)
    {
        // Returns on the first qualifying entry. Advertise, big, extra big and ultra big classes
        // always qualify, while five of a kind qualifies for every mechanic except glStarburst.
        // For example, a Starburst spin whose only class is cw5OfKind returns false.
        foreach (var classWins in spinResult.TotalWin)
        {
            if (classWins.classWin == GameClassWin.cwAdvertise)
            {
                return true;
            }

            // Reads the static game reference, which is set by Initialize.
            if (game.gameMechanic != GameLogicList.glStarburst && classWins.classWin == GameClassWin.cw5OfKind)
            {
                return true;
            }

            if (classWins.classWin == GameClassWin.cwBig ||
                classWins.classWin == GameClassWin.cwExtraBig ||
                classWins.classWin == GameClassWin.cwUltraBig)
            {
                return true;
            }
        }
        return false;
    }

    private static bool NextLevel(Diamonds diamonds)
    {
        return diamonds.IsMoveToNextLevel;
    }

    private static bool WillMiniGame(GameLogicWrapper gameLogic)
    {
        return gameLogic.SpinResult.BonusGameLine != null;
    }
}
