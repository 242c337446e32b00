/*
 * Rage bonus item. Cutting it spawns its two halves with red splash effects, then turns on rage
 * mode through RageManager.
 */
using UnityEngine;

public class Rage : Bonus
{
    protected override void Start()
    {
        base.Start();
        fruitType = FruitType.RAGE;
    }
    protected override void CreatePieces()
    {
        ProcessPieces(Const.RAGE_PIECE1, Const.RAGE_PIECE2);
    }

    protected override void CreateExplosion()
    {
        ProcessExplosion(Const.PARTICLE_SPLASH_FLAT_RED, null, Const.PARTICLE_SPLASH_RED, Const.BLOT_RED);
    }

    protected override void Sequel()
    {
        Singleton<RageManager>.Instance.ActivateRageMode();
    }
}
