/*
 * Wraps experience and level progress, which are split between a GameFeeAsync ledger and the
 * GameManager. Experience gains from spins or cards are opened as fee operations, and the returned
 * ids are closed later through FinishOperation. That method also logs an error when the ledger's
 * experience gets ahead of the manager's. TakeBonus pays the next level's coin bonuses through the
 * fee ledger.
 */
using System.Collections.Generic;
using GameLogic;

public class Diamonds
{
    private readonly GameFeeAsync fee;
    private readonly GameManager manager;

    public Diamonds(GameManager gameManager, GameFeeAsync fee)
    {
        manager = gameManager;
        this.fee = fee;
    }

    public int CurrentLevel
    {
        // The manager's level is zero-based and is shown one-based, so manager level 0 reads as 1.
        get { return manager.getCurrentLevel() + 1; }
    }

    public bool IsMoveToNextLevel
    {
        get { return manager.is_move_to_next_level(); }
    }

    public double LevelProgress
    {
        get { return fee.getPartLevel(); }
    }

    public long MaxBet
    {
        get { return manager.get_MaxBetlevelOfLevel(); }
    }

    public List<GameBonusRecord> NextLevelBonus
    {
        get { return manager.getBonus(); }
    }

    public long NextLevelValue
    {
        get
        {
            GameExp experience = manager.exp;
            int level = fee.getLevel();
            // The next-level target is the level's edge experience plus that level's own
            // experience requirement, both taken for the ledger's current level.
            return experience.getEdgeExpOfLevel(level) + experience.getExpOfLevel(level);
        }
    }

    public float RateForDiamond
    {
        // Returns the same ratio as RateForSpin, narrowed from double to float.
        get { return (float)manager.getCurrentBetLevel2MaxBetLevel(); }
    }

    public float RateForSpin
    {
        get { return (float)manager.getCurrentBetLevel2MaxBetLevel(); }
    }

    public long Value
    {
        get { return fee.getExp(); }
    }

    public void FinishOperation(int id)
    {
        fee.stop(id);
        // The check runs after the operation closes, so it compares the settled ledger value
        // against the manager's.
        if (fee.getExp() > manager.getExp())
        {
            // The format arguments are the manager's experience first and the ledger's second.
            Logger.LogErrorFormat("Problem manager/fee exp {0}:{1}", LoggerGroups.GameLogic, manager.getExp(), fee.getExp());
        }
    }

    public int StartExpFromCards()
    {
        return fee.startExpDiamond();
    }

    public int StartExpFromSpin()
    {
        return fee.startExpSpin();
    }

    public void TakeBonus()
    {
        var records = NextLevelBonus;
        foreach (GameBonusRecord r in records)
        {
            // Only coin bonuses are paid here. Any other bonus type in the list is ignored.
            switch (r.type)
            {
                case GameClassBonus.cbCoins:
                    // Each coin bonus is opened and closed at once in the fee ledger. The manager
                    // is not updated here.
                    fee.stop(fee.startCoins(r.value));
                    break;
            }
        }
    }
}
