/*
 * Lets the player drop a coin by pressing this zone, and tracks whether a coin lies in its
 * trigger. A press counts only while the coin manager's Limit is above zero. It then plays the
 * drop sound, spawns a pooled coin at the last touched world point, and calls Remove and
 * ResetTimer.
 */
using UnityEngine;

/// <summary>
/// Manage active zone functionality.
/// </summary>
public class ActiveZone : MonoBehaviour {
  #region Static Field
  /// <summary>
  /// Static, so every zone shares this one flag.
  /// </summary>
  public static bool IsExistCoin = false;
  #endregion

  #region Method
  private void OnPress(bool pressed) {
    if (pressed && Singleton<CoinManager>.Instance.Limit > 0) {
      DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget(ConstCoinPusher.SOUND_COIN_DROP);
      Vector3 spawnPosition = UICamera.lastWorldPosition;
      // Only x and z come from the touch, so every coin starts at height 2.5.
      spawnPosition.y = 2.5f;
      Transform coin = PathologicalGames.PoolManager.Pools[ConstCoinPusher.ENVIRONMENT].Spawn(ConstCoinPusher.COIN,
                                                                                              spawnPosition,
                                                                                              Quaternion.identity);
      coin.localEulerAngles = new Vector3(90f, 0f, 0f);
      
      Singleton<CoinManager>.Instance.Remove();
      Singleton<Pointer>.Instance.ResetTimer();
    }
  }

  private void OnTriggerStay(Collider other) {
    if (other.gameObject.layer == ConstCoinPusher.LAYER_COIN) {
      IsExistCoin = true;
    }
  }

  private void OnTriggerExit(Collider other) {
    if (other.gameObject.layer == ConstCoinPusher.LAYER_COIN) {
      IsExistCoin = false;
    }
  }
  #endregion
}
