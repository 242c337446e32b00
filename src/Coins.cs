/*
 * Keeps the coin balance in two places, a GameFeeAsync ledger and the GameManager. Each change
 * opens a fee operation with a start call and closes it with stop, then applies the same amount to
 * the manager and saves. Value reads only from the fee side. StartCoinsWin leaves an operation
 * open that the caller must later close through FinishOperation. DoubleGamePlayed is set when a
 * doubler game starts and cleared on the next turn.
 */
using GameLogic;

public class Coins
{
    private readonly GameFeeAsync fee;

    private readonly GameManager manager;

    public Coins(GameManager gameManager, GameFeeAsync fee)
    {
        manager = gameManager;
        this.fee = fee;
    }

    public long CurrentWin
    {
        get { return manager.getCurrentWin(); }
    }

    public bool DoubleGamePlayed { get; private set; }

    public int GiftTime
    {
        get { return manager.getGiftTimeSec(); }
    }

    public string GiftTimeString
    {
        get { return manager.getGiftTimeStr(); }
    }

    public bool IsGiftCoins
    {
        get { return manager.isGiftCoins(); }
    }

    public long Value
    {
        get
        {
            long value = fee.getCoins();
            // A negative ledger value is reported as 0, so a reading of -50 shows as 0.
            if (value < 0)
            {
                value = 0;
            }

            return value;
        }
    }

    public void Buy(long coins)
    {
        // The id returned by startCoins goes straight to stop, so the fee-side change is opened
        // and closed before the manager records the purchase.
        fee.stop(fee.startCoins(coins));
        manager.buyCoins(coins);
        Save();
    }

    public void Add(long coins)
    {
        // Zero is skipped, so no empty fee operation or save takes place.
        if (coins == 0)
            return;

        fee.stop(fee.startCoins(coins));
        manager.addCoins(coins);
        Save();
    }

    public void FinishDoublerGame(long coins)
    {
        Add(coins);
    }

    public void FinishOperation(int id)
    {
        fee.stop(id);
    }

    public void ProcessTurn()
    {
        DoubleGamePlayed = false;
        // A loss operation is opened and closed in one step on every turn.
        fee.stop(fee.startCoinsLoss());
    }

    public int StartCoinsWin()
    {
        // The returned id must be passed to FinishOperation later, or the operation stays open.
        return fee.startCoinsWin();
    }

    public void StartDoublerGame()
    {
        DoubleGamePlayed = true;
        // The current win is withdrawn through Add, so a win of 300 becomes Add(-300). A win of 0
        // changes nothing.
        Add(-CurrentWin);
    }

    public void Save()
    {
        manager.save();
    }

    public long TakeGiftCoins()
    {
        long coins = manager.takeGiftCoins();
        Save();
        fee.stop(fee.startCoins(coins));
        return coins;
    }
}
