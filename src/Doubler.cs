/*
 * Doubler bonus item. Cutting it spawns its two halves with yellow and green splash effects, plays
 * the doubler sound and turns on doubler mode.
 */
using UnityEngine;

public class Doubler : Bonus
{
    protected override void Start()
    {
        base.Start();
       fruitType = FruitType.DOUBLER;
    }

    protected override void CreatePieces()
    {
        ProcessPieces( Const.DOUBLER_PIECE1, Const.DOUBLER_PIECE2);
    }

    protected override void CreateExplosion()
    {
        ProcessExplosion(Const.PARTICLE_SPLASH_FLAT_YELLOW, null, Const.PARTICLE_SPLASH_GREEN, Const.BLOT_YELLOW);
    }

    protected override void Sequel()
    {
         // DoublerManager.ActivateMode plays this same sound again, so the sound is started twice
         // per cut.
         AudioManager.PlaySound(Const.SOUND_DOUBLER_IN);
        Singleton<DoublerManager>.Instance.ActivateMode();
    }
}
