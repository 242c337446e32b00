/*
 * Swaps each placeholder child of Coins for a pooled coin at the same position and rotation, then
 * removes the placeholders.
 */
using PathologicalGames;
using UnityEngine;

/// <summary>
/// To replace coin.
/// </summary>
public class CoinReplacement : MonoBehaviour {
  public Transform Coins;
  #region Methods
  private void Start() {
    for (int i = 0; i < this.Coins.childCount; i++) {
      Transform child = this.Coins.GetChild(i);
      PoolManager.Pools[ConstCoinPusher.ENVIRONMENT].Spawn(ConstCoinPusher.COIN,
                                                           child.transform.position,
                                                           child.transform.localRotation);
      // Destroy is deferred to the end of the frame, so childCount and the indices stay stable
      // inside the loop.
      Destroy(child.gameObject);
    }
    Destroy(this.Coins.gameObject);
  }
  #endregion
}
