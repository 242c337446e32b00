/*
 * Starting rage plays its sound, sets the flag, schedules RageTurnOff on this object after
 * Preferences' RageDuration and broadcasts MODE_BONUS_ENTER with RAGE. A BOMB entry while active
 * cancels that call and ends rage silently; both endings clear the flag and broadcast
 * MODE_BONUS_EXIT.
 */
using UnityEngine;

/// <summary>
/// Rage mode: for Preferences' RageDuration the fruit manager throws fruit in a rush (it follows
/// MODE_BONUS_ENTER and MODE_BONUS_EXIT); a bomb ends it at once.
/// </summary>
public class RageManager : Singleton<RageManager>
{
    private bool isRageActive;
    private GameObject gameObjectCached;

    void Start()
    {
        gameObjectCached = gameObject;
        Messenger<Fruit.FruitType, string>.AddListener(Events.MODE_BONUS_ENTER, ModeBonusEnter);
    }

    void OnDestroy()
    {
        Messenger<Fruit.FruitType, string>.RemoveListener(Events.MODE_BONUS_ENTER, ModeBonusEnter);
    }

    void ModeBonusEnter(Fruit.FruitType fruitType, string label)
    {
        // Its own RAGE broadcast also reaches this listener and is skipped by the type check.
        if (fruitType == Fruit.FruitType.BOMB && isRageActive)
        {
            DeactivateRageMode();
        }
    }

    public void ActivateRageMode()
    {
        AudioManager.PlaySound(Const.SOUND_RAGE_IN);
        isRageActive = true;
        LeanTween.delayedCall(gameObjectCached, Singleton<Preferences>.Instance.RageDuration, RageTurnOff);
        Messenger<Fruit.FruitType, string>.Broadcast(Events.MODE_BONUS_ENTER, Fruit.FruitType.RAGE, Const.RAGE);
    }

    void RageTurnOff()
    {
        AudioManager.PlaySound(Const.SOUND_RAGE_OUT);
        RageTurnOffSilent();
    }

    void RageTurnOffSilent()
    {
        isRageActive = false;
        Messenger<Fruit.FruitType>.Broadcast(Events.MODE_BONUS_EXIT, Fruit.FruitType.RAGE);
    }

    void DeactivateRageMode()
    {
        // Removes every tween of this object, so RageTurnOff cannot run later and broadcast the
        // exit again.
        LeanTween.cancel(gameObjectCached);
        RageTurnOffSilent();
    }
}
