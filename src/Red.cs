/*
 * Red fruit. When cut, it spawns its two red halves, plays the apple-cut sound and red splash,
 * particle and blot effects, then reports the cut to the combo counter and adds score.
 */
using UnityEngine;

public class Red : Fruit
{
    protected override void Start()
    {
        base.Start();

        fruitType = FruitType.APPLE;
    }

    #region Fruit implementation
    protected override void CreatePieces()
    {
        ProcessPieces(Const.FRUIT_RED_PIECE1, Const.FRUIT_RED_PIECE2);
    }

    protected override void CreateExplosion()
    {
        AudioManager.PlaySound(Const.SOUND_APPLE_CUT);
        ProcessExplosion(Const.PARTICLE_SPLASH_FLAT_RED, null, Const.PARTICLE_SPLASH_RED, Const.BLOT_RED);
    }

    protected override void Sequel()
    {
        // This Sequel runs only for swipe cuts, since bomb-forced cuts skip it. The combo check
        // comes before the score is added.
        Singleton<ComboManager>.Instance.Check(fme);
        Singleton<ScoreManager>.Instance.AddScore();
    }
    #endregion
}
