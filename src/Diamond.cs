/*
 * Diamond entity worth three quarters of the maximum bet. It plays drop or scoring sounds on
 * entering collectors and a hit sound on its first contact with a coin or prize. When despawned,
 * it asks the prize manager for a new prize.
 */
using UnityEngine;

/// <summary>
/// Manage the diamond.
/// </summary>
public class Diamond : Entity {

    public static string[] Names = new[]{
    "Diamond1",
    "Diamond2",
    "Diamond3"
  };

  private bool wasPlayedSound;

  #region Method
  private void Start() {
    // MaxBet 10 gives floor(7.5) = 7.
    Score = Mathf.FloorToInt(3f * GameContext.GameLogic.Bet.MaxBet / 4f);
  }

  protected override void OnDespawned() {
    base.OnDespawned();

    // Each despawned diamond leads to one GeneratePrize call.
    Singleton<PrizeManager>.Instance.GeneratePrize();
  }

  private void OnTriggerEnter(Collider other) {
    GameObject otherObject = other.gameObject;
    if (otherObject.CompareTag(ConstCoinPusher.TAG_COLLECTOR_OUTSIDE))
    {
        AudioManager.PlaySound(ConstCoinPusher.SOUND_DIAMOND_DROP_OUTSIDE);
        DarkTonic.MasterAudio.MasterAudio.PlaySound(
            ConstCoinPusher.SOUND_SCORE_DIAMOND_CANCEL,1f,1f, Singleton<Preference>.Instance.DelayScore);
    }
    else if (otherObject.CompareTag(ConstCoinPusher.TAG_COLLECTOR_FORWARD))
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound(ConstCoinPusher.SOUND_SCORE_DIAMOND_OK, 1f, 1f, Singleton<Preference>.Instance.DelayScore);
    }
  }

  private void OnCollisionEnter(Collision other) {
    GameObject otherObject = other.gameObject;
    if (otherObject.layer == ConstCoinPusher.LAYER_COIN || otherObject.CompareTag(ConstCoinPusher.TAG_PRICE)) {
      // wasPlayedSound limits this sound to the first such contact.
      if (!wasPlayedSound) {
        AudioManager.PlaySound(ConstCoinPusher.SOUND_DIAMOND);
        wasPlayedSound = true;
      }
    }
  }
  #endregion
}
