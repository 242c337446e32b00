/*
 * Yellow fruit of lemon type. When cut, it spawns the green halves, plays the lemon-cut sound with
 * yellow and green splash, particle and blot effects, then reports to the combo counter and adds
 * score.
 */
using UnityEngine;

public class Yellow : Fruit
{
    protected override void Start()
    {
        base.Start();

        fruitType = FruitType.LEMON;
    }

    #region Fruit implementation
    protected override void CreatePieces()
    {
        ProcessPieces(Const.FRUIT_GREEN_PIECE1, Const.FRUIT_GREEN_PIECE2);
    }

    protected override void CreateExplosion()
    {
        AudioManager.PlaySound(Const.SOUND_LEMON_CUT);
        ProcessExplosion(Const.PARTICLE_SPLASH_FLAT_YELLOW, null, Const.PARTICLE_SPLASH_GREEN, Const.BLOT_YELLOW);
    }

    protected override void Sequel()
    {
        // Runs only on swipe cuts, so fruits cleared by a bomb neither extend a combo nor score.
        Singleton<ComboManager>.Instance.Check(fme);
        Singleton<ScoreManager>.Instance.AddScore();
    }
    #endregion
}
