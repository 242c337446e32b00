/*
 * Freeze bonus item. Cutting it spawns its two halves with blue splash effects and turns on
 * slow-motion freeze mode, whose manager plays the sound.
 */
using UnityEngine;

public class Freeze : Bonus
{
    protected override void Start()
    {
        base.Start();
        fruitType = FruitType.FREEZE;
    }
    protected override void CreatePieces()
    {
        ProcessPieces(Const.FREEZE_PIECE1, Const.FREEZE_PIECE2);
    }

    protected override void CreateExplosion()
    {
        ProcessExplosion(Const.PARTICLE_SPLASH_FLAT_BLUE, null, Const.PARTICLE_SPLASH_BLUE, Const.BLOT_BLUE);
    }

    protected override void Sequel()
    {
        Singleton<FreezeManager>.Instance.ActivateFreeze();
    }
}
