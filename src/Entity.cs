using PathologicalGames;
using UnityEngine;

/// <summary>
/// Base of the coins and prizes on the board. Counts its rigidbody among the board's entities while
/// spawned, and goes back to its pool when it falls into a collector: what falls off the front
/// scores, what falls off the sides is lost.
/// </summary>
public class Entity : MonoBehaviour {

  #region Field
  // score for falling off the front
  public int Score;

  protected Rigidbody rigidbodyCached;
  protected GameObject gameObjectCached;
  protected Transform transformCached;
  #endregion

  #region Methods
  protected virtual void Awake() {
    rigidbodyCached = GetComponent<Rigidbody>();
    gameObjectCached = gameObject;
    transformCached = transform;
  }

  private void OnSpawned() {
    if (!Singleton<EntityCounter>.Instance.EntityList.Contains(rigidbodyCached)) {
      Singleton<EntityCounter>.Instance.EntityList.Add(rigidbodyCached);
    }
  }

  protected virtual void OnDespawned() {
    Singleton<EntityCounter>.Instance.EntityList.Remove(rigidbodyCached);
  }

  // The entering is the sound's (the subclasses' OnTriggerEnter); the entity leaves the board while
  // it stays in a collector.
  private void OnTriggerStay(Collider other) {
    GameObject otherObject = other.gameObject;
    if (otherObject.CompareTag(ConstCoinPusher.TAG_COLLECTOR_FORWARD)) {
      Singleton<ScoreCounter>.Instance.Score += Score;
      PoolManager.Pools[ConstCoinPusher.ENVIRONMENT].Despawn(transformCached);
    }
    else if (otherObject.CompareTag(ConstCoinPusher.TAG_COLLECTOR_OUTSIDE)) {
      PoolManager.Pools[ConstCoinPusher.ENVIRONMENT].Despawn(transformCached);
    }
  }
  #endregion
}
