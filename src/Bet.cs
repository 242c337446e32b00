/*
 * Exposes a GameManager's bet state as read-only properties and lets callers step the bet level up
 * or down. Each step returns the manager's result and then raises LevelChanged so listeners can
 * refresh. The properties hold no state of their own, so every read goes back to the manager.
 */
using System;
using GameLogic;

public class Bet
{
    private readonly GameManager manager;

    public Bet(GameManager manager)
    {
        this.manager = manager;
    }

    public event Action LevelChanged;

    public long MaxBet
    {
        get { return manager.get_MaxBetlevelOfLevel(); }
    }

    public long BetLevel
    {
        get { return manager.getBetLevel(); }
    }

    public long CrystalPrice
    {
        get { return manager.getCurrentCrystalPriceExp(); }
    }

    public bool IsAllowNextBetLevel
    {
        get { return manager.is_allow_NextBetLevel(); }
    }

    public bool IsAllowPrevBetLevel
    {
        get { return manager.is_allow_PrevBetLevel(); }
    }

    public long Value
    {
        get { return manager.getBetValue(); }
    }

    public long SetNextLevel()
    {
        // The event is raised after every call, whatever value the manager returns. Callers that
        // must not step past a limit should check IsAllowNextBetLevel or IsAllowPrevBetLevel
        // first.
        long result = manager.setNextBetLevel();
        OnLevelChanged();
        return result;
    }

    public long SetPrevLevel()
    {
        long result = manager.setPrevBetLevel();
        OnLevelChanged();
        return result;
    }

    private void OnLevelChanged()
    {
        // Copying the delegate before the null check means an unsubscribe that lands between the
        // check and the call cannot turn the invocation into a null call.
        var handler = LevelChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
