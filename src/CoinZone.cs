using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Coin zone: the board in front of the pusher, where pushed coins are carried.
/// </summary>
public class CoinZone : Singleton<CoinZone>
{
    // coins on the zone
    public List<GameObject> TouchedList = new List<GameObject>(100);

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == ConstCoinPusher.LAYER_COIN && !TouchedList.Contains(other.gameObject))
        {
            TouchedList.Add(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == ConstCoinPusher.LAYER_COIN)
        {
            TouchedList.Remove(other.gameObject);
        }
    }
}
