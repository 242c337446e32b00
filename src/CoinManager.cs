using UnityEngine;

/// <summary>
/// Counts the coins the player still may drop on the board.
/// </summary>
public class CoinManager : Singleton<CoinManager>
{
    // coins left to drop
    public int Limit = 30;

    // one coin dropped
    public void Remove()
    {
        if (Limit > 0)
        {
            Limit--;
        }
    }

    // coins bought or won
    public void Increase(int amount)
    {
        Limit += amount;
    }
}
