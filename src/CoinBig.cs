/*
 * Bonus coin whose first collision plays a heavy drop sound, shakes the main camera and pushes
 * every counted entity with a random sideways impulse.
 */
using UnityEngine;

/// <summary>
/// To manage the bonus coin.
/// </summary>
public class CoinBig : Entity {

  #region Field
  private ShakeCamera cameraShake;
  private bool firstContact;
  private Vector3 direction = new Vector3(0, .5f, -1);
  #endregion

  #region Methods
  protected override void Awake() {
    base.Awake();

    cameraShake = Camera.main.GetComponent<ShakeCamera>();
  }

  private void OnCollisionEnter(Collision other) {
    if (!firstContact) {
      AudioManager.PlaySound(ConstCoinPusher.SOUND_COIN_DROP_BIG);
      firstContact = true;
      cameraShake.ShakeIt();
      for (int i = 0; i < Singleton<EntityCounter>.Instance.EntityList.Count; i++) {
        //impolsive force
        Rigidbody body = Singleton<EntityCounter>.Instance.EntityList[i];
        // Only x changes per body; with x = 1 the impulse is (0.8, 0.4, -0.8).
        direction.x = Random.Range(-1.5f, 1.5f);
        body.AddForce(direction * .8f, ForceMode.Impulse);
      }
    }
  }

  protected override void OnDespawned() {
    base.OnDespawned();
    // Reset so a pooled coin reacts again after its next spawn.
    firstContact = false;
  }
  #endregion
}
