using PathologicalGames;
using UnityEngine;

/// <summary>
/// Drops the prizes: a diamond at the start and a new one each time one leaves the board.
/// </summary>
public class PrizeManager : Singleton<PrizeManager>
{
    void Start()
    {
        GeneratePrize();
    }

    // spawn a random diamond where the manager stands
    public void GeneratePrize()
    {
        string prize = Diamond.Names[Random.Range(0, Diamond.Names.Length)];
        PoolManager.Pools[ConstCoinPusher.ENVIRONMENT].Spawn(prize, transform.position, Quaternion.identity);
    }
}
