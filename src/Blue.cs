/*
 * Blue fruit. When cut, it spawns its two blue halves, plays the apple-cut sound and blue splash,
 * particle and blot effects, then reports the cut to the combo counter and adds score.
 */
using UnityEngine;

public class Blue : Fruit
{
    protected override void Start()
    {
        base.Start();

        fruitType = FruitType.APPLE;
    }

    #region Fruit implementation
    protected override void CreatePieces()
    {
        ProcessPieces(Const.FRUIT_BLUE_PIECE1, Const.FRUIT_BLUE_PIECE2);
    }

    protected override void CreateExplosion()
    {
        AudioManager.PlaySound(Const.SOUND_APPLE_CUT);
        ProcessExplosion(Const.PARTICLE_SPLASH_FLAT_BLUE, null, Const.PARTICLE_SPLASH_BLUE, Const.BLOT_BLUE);
    }

    protected override void Sequel()
    {
        // Sequel runs only on a swipe cut, because ForceProcessFruit skips it. Fruits cleared by a
        // bomb therefore neither count toward a combo nor score.
        Singleton<ComboManager>.Instance.Check(fme);
        Singleton<ScoreManager>.Instance.AddScore();
    }
    #endregion
}
