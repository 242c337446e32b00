/*
 * Regular coin: sets its score from the maximum bet and plays sounds from its contacts. Trigger
 * entries track whether it is inside the coin zone, play hit sounds at the edge or within the
 * zone, and play scoring sounds on reaching a collector. Each frame it starts a carry sound while
 * both the pusher and the coin zone list it as touched.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class Coin : Entity {
    private bool atCoinZone;
    private bool isPlaying;

  #region Method
  protected void OnTriggerEnter(Collider other) {
    GameObject otherObject = other.gameObject;
    if (otherObject.CompareTag(ConstCoinPusher.TAG_COIN_ZONE))
    {
        atCoinZone = true;
    }
    // Inside the coin zone every trigger entry plays a hit sound scaled from the squared speed.
    if (otherObject.CompareTag(ConstCoinPusher.TAG_EDGE) || atCoinZone)
    {
        Utility.PlaySoundHit(rigidbodyCached.velocity.sqrMagnitude);
    }
    PlaySoundCollectors(otherObject);
  }

  protected void OnTriggerExit(Collider other)
  {
      GameObject otherObject = other.gameObject;
      if (otherObject.CompareTag(ConstCoinPusher.TAG_COIN_ZONE))
      {
          atCoinZone = false;
      }
  }

  protected void Start() {
    // Quarter of the maximum bet, rounded down: MaxBet 10 gives 2.
    Score = Mathf.FloorToInt(GameContext.GameLogic.Bet.MaxBet / 4f);
  }

  protected void Update() {

      if (Singleton<Pusher>.Instance.TouchedList.Contains(gameObjectCached) &&
            Singleton<CoinZone>.Instance.TouchedList.Contains(gameObjectCached) &&
            !isPlaying) {
          DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget(ConstCoinPusher.SOUND_CARRY, transformCached);
          isPlaying = true;
      }
      // Stops only when neither list holds the coin; while it is in just one list the sound keeps
      // its current state.
      if (!Singleton<Pusher>.Instance.TouchedList.Contains(gameObjectCached) &&
          !Singleton<CoinZone>.Instance.TouchedList.Contains(gameObjectCached) && 
          isPlaying) {
          DarkTonic.MasterAudio.MasterAudio.StopSoundGroupOfTransform(transformCached, ConstCoinPusher.SOUND_CARRY);
          isPlaying = false;
      }
  }

  private void PlaySoundCollectors(GameObject otherObject)
  {
      if (otherObject.CompareTag(ConstCoinPusher.TAG_COLLECTOR_OUTSIDE))
      {
          AudioManager.PlaySound(ConstCoinPusher.SOUND_COIN_DROP_OUTSIDE);
          DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget(ConstCoinPusher.SOUND_SCORE_COIN_CANCEL, 1f, 1f, Singleton<Preference>.Instance.DelayScore);
      }
      else if (otherObject.CompareTag(ConstCoinPusher.TAG_COLLECTOR_FORWARD))
      {
          DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget(ConstCoinPusher.SOUND_SCORE_COIN_OK, 1f, 1f, Singleton<Preference>.Instance.DelayScore);
      }
  }
  #endregion
}
