/*
 * Runs freeze mode. It slows global time to 0.7 for FreezeDuration, activates the freeze
 * background object, and broadcasts bonus enter and exit. If a bomb broadcast arrives while time
 * is slowed, freeze ends early without the closing sound.
 */
using UnityEngine;

public class FreezeManager : Singleton<FreezeManager>
{
    private GameObject gameObjectCached;
    private int freezeTurnOffId;
    public GameObject freezeBack;

    private void Start()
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
        // Uses a timeScale below 0.9 as the sign that freeze is active, since ActivateFreeze sets
        // exactly 0.7.
        if (fruitType == Fruit.FruitType.BOMB && Time.timeScale < 0.9f)
        {
            DeactivateFreeze();
        }
    }

    public void ActivateFreeze()
    {
        AudioManager.PlaySound(Const.SOUND_FREEZE_IN);
        CreateBackground();
        Time.timeScale = 0.7f;
        // Cancels any pending turn-off by its stored id first, so cutting another freeze restarts
        // the full duration.
        LeanTween.cancel(gameObjectCached, freezeTurnOffId);
        freezeTurnOffId = LeanTween.delayedCall(gameObjectCached, Singleton<Preferences>.Instance.FreezeDuration, FreezeTurnOff).id;
        Messenger<Fruit.FruitType, string>.Broadcast(Events.MODE_BONUS_ENTER, Fruit.FruitType.FREEZE, Const.FREEZE);
    }

    void FreezeTurnOff()
    {
        AudioManager.PlaySound(Const.SOUND_FREEZE_OUT);
        FreezeTurnOffSilent();
    }

    void FreezeTurnOffSilent()
    {
        // Restores normal speed and broadcasts the exit, which lets BonusManager resume rolling
        // after its delay.
        Time.timeScale = 1;
        Messenger<Fruit.FruitType>.Broadcast(Events.MODE_BONUS_EXIT, Fruit.FruitType.FREEZE);
    }

    public void DeactivateFreeze()
    {
        // Cancels every LeanTween action bound to this object, not just the stored turn-off id.
        LeanTween.cancel(gameObjectCached);
        FreezeTurnOffSilent();
    }

    private void CreateBackground()
    {
        freezeBack.SetActive(true);
    }
}
