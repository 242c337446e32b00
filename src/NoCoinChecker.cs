using UnityEngine;
using System;

/// <summary>
/// NoCoinChecker - check that coin count is max and there is no moving coins.
/// NoCoinChecker provide event OnNoCoin which will happen when the game field has no coins,
/// and continuously while the game field has no coins
/// </summary>
public class NoCoinChecker : MonoBehaviour
{
    public Action OnNoCoin;
    private float timer;
    private float delay = 5f;

    void Awake()
    {
        Messenger.AddListener(EventsCoinPusher.GAME_CONTINUE, GameContinue);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(EventsCoinPusher.GAME_CONTINUE, GameContinue);
    }

    void GameContinue()
    {
        enabled = true;
    }

    // check if no coins
    void Update ()
    {
        // for fast checking (i-win)
        if (Singleton<CoinManager>.Instance.Limit > 0)
        {
            return;
        }

        // for slow checking (Dozer)
        if (!ActiveZone.IsExistCoin && !Pusher.IsExistCoin)
        {
            timer += Time.deltaTime;
            if (Time.frameCount%250 == 0)
            {
                bool isAllBoxesSleeping = true;
                for (int i = 0; i < Singleton<EntityCounter>.Instance.EntityList.Count; i++)
                {
                    if (!Singleton<EntityCounter>.Instance.EntityList[i].IsSleeping())
                    {
                        isAllBoxesSleeping = false;
                        break;
                    }
                }
                if(isAllBoxesSleeping)
                {
                    DoAction();
                    return;
                }
            }

            if (timer > delay)
            {
                DoAction();
                return;
            }
        }
        else
        {
            timer = 0f;
        }
    }

    /// <summary>
    /// Disable this script and fire event OnNoCoin.
    /// </summary>
    private void DoAction()
    {
        if(OnNoCoin != null)
        {
            OnNoCoin();
        }
        enabled = false;
        timer = 0f;
    }
}
