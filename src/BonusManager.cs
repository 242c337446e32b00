/*
 * Spawns random bonus items (doubler, freeze, rage) during a game. It is enabled only between
 * GAME_START and GAME_OVER. For each accumulated second in Update, it rolls a percent die against
 * a chance derived from the configured bonus count and the game duration. On success it launches a
 * pooled bonus from a random Place node along that node's random direction. While a non-bomb bonus
 * mode is active, rolling pauses. Exiting a mode or a bomb blast sets the timer to -2, delaying
 * the next roll.
 */
using PathologicalGames;
using UnityEngine;
using System;

public class BonusManager : Singleton<BonusManager>
{
    public class BonusInfo
    {
        public string name;
        public float duration;

        public BonusInfo(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }
    }

    private struct PlaceInfo
    {
        public Vector3 direction;
    }

    public Transform[] Place;

    private float timer;
    private int amount;
    private bool modeBonus;

    /// <summary>
    /// Update picks one of these at random. Each entry's duration also decides whether enough game
    /// time is left to spawn it.
    /// </summary>
    private BonusInfo[] Bonuses = new BonusInfo[3];
    /// <summary>
    /// Holds one launch direction per spawn node. Update indexes it with the same random index as
    /// Place, so only Place entries 0 to 3 have a direction.
    /// </summary>
    private PlaceInfo[] placeInfo = new PlaceInfo[4];

    void Start()
    {
        InitBonuses();
        RandomDirection();
        // Range's integer upper bound is exclusive, hence the +1 so that BonusAmountMax itself can
        // be drawn.
        amount = UnityEngine.Random.Range(Singleton<Preferences>.Instance.BonusAmountMin, Singleton<Preferences>.Instance.BonusAmountMax + 1);

        Messenger<Fruit.FruitType, string>.AddListener(Events.MODE_BONUS_ENTER, ModeBonusEnter);
        Messenger<Fruit.FruitType>.AddListener(Events.MODE_BONUS_EXIT, ModeBonusExit);
        Messenger.AddListener(Events.GAME_START, GameStart);
        Messenger.AddListener(Events.GAME_OVER, GameOver);

        // Starts disabled so that no rolls happen before GAME_START enables the component.
        enabled = false;
    }

    void InitBonuses()
    {
        Bonuses[0] = new BonusInfo(Const.DOUBLER, Singleton<Preferences>.Instance.DoublerDuration);
        Bonuses[1] = new BonusInfo(Const.FREEZE, Singleton<Preferences>.Instance.FreezeDuration);
        Bonuses[2] = new BonusInfo(Const.RAGE, Singleton<Preferences>.Instance.RageDuration);
    }

    void OnDestroy()
    {
        Messenger<Fruit.FruitType, string>.RemoveListener(Events.MODE_BONUS_ENTER, ModeBonusEnter);
        Messenger<Fruit.FruitType>.RemoveListener(Events.MODE_BONUS_EXIT, ModeBonusExit);
        Messenger.RemoveListener(Events.GAME_START, GameStart);
        Messenger.RemoveListener(Events.GAME_OVER, GameOver);
    }

    void GameOver()
    {
        enabled = false;
    }

    void GameStart()
    {
        enabled = true;
    }

    void ModeBonusEnter(Fruit.FruitType fruitType, string label)
    {
        if (fruitType == Fruit.FruitType.BOMB)
        {
            BombExploded();
            return;
        }
        // Any bonus mode other than the bomb pauses rolling until its exit broadcast arrives.
        modeBonus = true;
    }

    void ModeBonusExit(Fruit.FruitType fruitType)
    {
        modeBonus = false;
        // A negative timer adds a wait: starting from -2, three seconds must accumulate before
        // timer reaches 1 and the next roll happens.
        timer = -2f;
    }

    public void BombExploded()
    {
        timer = -2f;
    }

    void RandomDirection()
    {
        // Nodes 0 and 2 launch up and to the right or left. Nodes 1 and 3 get only a horizontal
        // push of 0 to 0.7 in opposite directions.
        placeInfo[0].direction = new Vector3(1f, UnityEngine.Random.Range(0.4f, 0.8f), 0f);
        placeInfo[1].direction = new Vector3(UnityEngine.Random.Range(0f, 0.7f), 0f, 0f);
        placeInfo[2].direction = new Vector3(-1f, UnityEngine.Random.Range(0.3f, 0.8f), 0f);
        placeInfo[3].direction = new Vector3(UnityEngine.Random.Range(0f, -0.7f), 0f, 0f);
    }

    void Update()
    {
        if (modeBonus)
        {
            return;
        }

        if (timer < 1)
        {
            timer += Time.deltaTime;

            return;
        }
        // Subtracting 1 instead of resetting to zero keeps the overshoot, so rolls stay close to
        // one per second.
        timer -= 1;

        RandomDirection();

        // This is the percent chance per roll. For example, 3 bonuses over a 60-second game gives
        // 3 / 60 * 100 = 5.
        float probability = (amount / Singleton<Preferences>.Instance.DurationGame * 100f);

        int dice = UnityEngine.Random.Range(1, 101);

        if (dice >= 1 && dice <= probability)
        {
            BonusInfo bi = Bonuses[UnityEngine.Random.Range(0, Bonuses.Length)];
            // If the remaining time cannot hold the bonus's duration plus five seconds, nothing
            // spawns and the next roll comes a second later.
            if (Singleton<Timer>.Instance.MuchTimeLeft() < bi.duration + 5)
            {
                return;
            }

            Transform bonus = PoolManager.Pools[Const.FRUITS].Spawn(bi.name);
            int node = UnityEngine.Random.Range(0, Place.Length);
            bonus.position = new Vector3(Place[node].position.x, Place[node].position.y, Singleton<FruitManager>.Instance.GetZ());

            // Velocity is zeroed so the impulse alone sets the launch speed of the pooled object.
            bonus.GetComponent<Rigidbody>().velocity = Vector3.zero;
            bonus.GetComponent<Rigidbody>().AddForce(placeInfo[node].direction * UnityEngine.Random.Range(7f, 10f), ForceMode.Impulse);

            // After a spawn, timer must climb from -3 to 1, so four seconds pass before the next
            // roll.
            timer = -3;
        }
    }
}
