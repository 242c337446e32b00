using PathologicalGames;
using UnityEngine;

/// <summary>
/// Throws fruit and bombs from the Fruits pool while a round runs, by the Preferences settings:
/// waves of NumberOfShootMin..NumberOfShootMax throws, IntervalMin..IntervalMax seconds apart, each
/// throw 1..FruitMax objects from the bottom of the screen (at most OffsetMaxX off its middle) with
/// an impulse of ForceMin..ForceMax. A wave carries two bombs with BombPercentTwo percent chance,
/// else one with BombPercentOne. In rage mode one fruit flies every RageDelayInterval, kicked with
/// RageForceKickMin..RageForceKickMax more, and no bombs; after a bomb the throwing pauses.
/// The bonuses are BonusManager's.
/// </summary>
public class FruitManager : Singleton<FruitManager>
{
    private const float PauseAfterBomb = 2f;

    private string[] fruitNames = { Const.FRUIT_RED, Const.FRUIT_YELLOW, Const.FRUIT_BLUE };

    private Preferences preferences;
    private Camera cameraCached;

    private float timer;
    private float currentZ;
    private int shootsLeft;
    private int bombsLeft;
    private bool rageMode;

    void Start()
    {
        preferences = Singleton<Preferences>.Instance;
        cameraCached = Camera.main;
        currentZ = preferences.MinZ;

        Messenger.AddListener(Events.GAME_START, GameStart);
        Messenger.AddListener(Events.GAME_CONTINUE, GameStart);
        Messenger.AddListener(Events.GAME_OVER, GameOver);
        Messenger<Fruit.FruitType, string>.AddListener(Events.MODE_BONUS_ENTER, ModeBonusEnter);
        Messenger<Fruit.FruitType>.AddListener(Events.MODE_BONUS_EXIT, ModeBonusExit);

        enabled = false;
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(Events.GAME_START, GameStart);
        Messenger.RemoveListener(Events.GAME_CONTINUE, GameStart);
        Messenger.RemoveListener(Events.GAME_OVER, GameOver);
        Messenger<Fruit.FruitType, string>.RemoveListener(Events.MODE_BONUS_ENTER, ModeBonusEnter);
        Messenger<Fruit.FruitType>.RemoveListener(Events.MODE_BONUS_EXIT, ModeBonusExit);
    }

    void GameStart()
    {
        rageMode = false;
        NewWave();
        enabled = true;
    }

    void GameOver()
    {
        enabled = false;
    }

    void ModeBonusEnter(Fruit.FruitType fruitType, string label)
    {
        if (fruitType == Fruit.FruitType.BOMB)
        {
            shootsLeft = 0;
            timer = PauseAfterBomb;
        }
        else if (fruitType == Fruit.FruitType.RAGE)
        {
            rageMode = true;
            timer = 0f;
        }
    }

    void ModeBonusExit(Fruit.FruitType fruitType)
    {
        if (fruitType == Fruit.FruitType.RAGE)
        {
            rageMode = false;
            NewWave();
        }
    }

    public float GetZ()
    {
        currentZ += Singleton<Preferences>.Instance.StepByZ;
        if (currentZ < Singleton<Preferences>.Instance.MaxZ)
            currentZ = Singleton<Preferences>.Instance.MinZ;

        return currentZ;
    }

    void NewWave()
    {
        shootsLeft = Random.Range(preferences.NumberOfShootMin, preferences.NumberOfShootMax + 1);

        int dice = Random.Range(1, 101);
        if (dice <= preferences.BombPercentTwo)
            bombsLeft = 2;
        else if (dice <= preferences.BombPercentOne)
            bombsLeft = 1;
        else
            bombsLeft = 0;

        timer = Random.Range(preferences.IntervalMin, preferences.IntervalMax);
    }

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer > 0f)
            return;

        if (rageMode)
        {
            timer += preferences.RageDelayInterval;
            ThrowFruit(Random.Range(preferences.ForceMin, preferences.ForceMax) + Random.Range(preferences.RageForceKickMin, preferences.RageForceKickMax));
            return;
        }

        if (shootsLeft <= 0)
        {
            NewWave();
            return;
        }

        Shoot();
        timer = Random.Range(preferences.IntervalMin, preferences.IntervalMax);
    }

    void Shoot()
    {
        shootsLeft--;

        int amount = Random.Range(1, preferences.FruitMax + 1);
        for (int i = 0; i < amount; i++)
        {
            // A bomb takes a fruit's place, the likelier the fewer throws the wave has left.
            if (bombsLeft > 0 && Random.Range(0, shootsLeft + 1) < bombsLeft)
            {
                bombsLeft--;
                Throw(Const.BOMB, Random.Range(preferences.ForceMin, preferences.ForceMax));
            }
            else
            {
                ThrowFruit(Random.Range(preferences.ForceMin, preferences.ForceMax));
            }
        }
    }

    void ThrowFruit(float force)
    {
        AudioManager.PlaySound(Const.SOUND_FRUIT_THROW);
        Throw(fruitNames[Random.Range(0, fruitNames.Length)], force);
    }

    void Throw(string prefabName, float force)
    {
        float offset = Random.Range(-preferences.OffsetMaxX, preferences.OffsetMaxX);
        Vector3 position = cameraCached.ViewportToWorldPoint(new Vector3(0.5f + offset, 0f, 0f));
        position.z = GetZ();

        Transform thrown = PoolManager.Pools[Const.FRUITS].Spawn(prefabName, position, Quaternion.identity);
        Rigidbody body = thrown.GetComponent<Rigidbody>();
        body.velocity = Vector3.zero;
        body.AddForce(new Vector3(-offset, 1f, 0f).normalized * force, ForceMode.Impulse);
    }
}
