/*
 * A bonus that acts as a bomb. It plays a throw sound whenever enabled, creates no pieces or
 * explosion of its own, and hands its explosion to the shared bomb manager.
 */
using UnityEngine;

/// <summary>
/// Bomb. Bonus inherited class.
/// </summary>
public class Bomb : Bonus
{
    protected override void Start()
    {
        base.Start();
        this.fruitType = Fruit.FruitType.BOMB;
    }

    void OnEnable()
    {
        AudioManager.PlaySound(Const.SOUND_BOMB_THROW);
    }

    protected override void CreatePieces()
    {

    }

    protected override void CreateExplosion()
    {

    }

    protected override void Sequel()
    {
        Singleton<BombManager>.Instance.ActivateExplosion(gameObjectCached);
    }
}
