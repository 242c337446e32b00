/*
 * One instance, reached through Singleton<Preferences>, holds gameplay, timing, reward and text
 * settings that other classes read. Only the duration and multiplier fields are shown in the
 * inspector.
 */
using UnityEngine;

public class Preferences : Singleton<Preferences> {
    #region Sound
    [HideInInspector]
    public bool SoundAndMusic;
    #endregion

    #region Logik
    [HideInInspector]
    public float RageDuration = 5f;

    [HideInInspector]
    public float RageDelayInterval = 0.5f;

    [HideInInspector]
    public float RageForceKickMin = 5f;

    [HideInInspector]
    public float RageForceKickMax = 10;

    [HideInInspector]
    public float FreezeDuration = 5f;

    [HideInInspector]
    public float DoublerDuration = 5f;

    [HideInInspector]
    public int BombPercentTwo = 8;

    [HideInInspector]
    public int BombPercentOne = 24;


    [HideInInspector]
    public int NumberOfShootMin = 4;

    [HideInInspector]
    public int NumberOfShootMax = 8;

    [HideInInspector]
    public int BonusAmountMin = 5;

    [HideInInspector]
    public int BonusAmountMax = 10;

    /// <summary>
    /// Game length in seconds. Timer loads it on GAME_START and counts it down one per second.
    /// BuyMoreTime and NotEnoughTime overwrite it when time is added, so the value 60 shows as
    /// 1:00.
    /// </summary>
    public float DurationGame = 60;
    /// <summary>
    /// These three durations pair with MultiplierX2, X3 and X4, and BuyMoreTime picks a pair by
    /// purchase index 1, 2 or 3.
    /// </summary>
    public float DurationGameX2 = 60;
    public float DurationGameX3 = 90;
    public float DurationGameX4 = 120;

    /// <summary>
    /// Current multiplier. BuyMoreTime replaces it on purchase and reuses it when an invite prize
    /// adds time.
    /// </summary>
    public int Multiplier = 1;
    public int MultiplierX2 = 10;
    public int MultiplierX3 = 20;
    public int MultiplierX4 = 30;

    [HideInInspector]
    public float DeltaAngleFruit = 80f;

    [HideInInspector]
    public float TimeToCheckCombo = 1f;


    [HideInInspector]
    public float MarkerStartWidth = 0.45f;

    [HideInInspector]
    public float MarkerEndWidth = 0.3f;

    [HideInInspector]
    public float MarkerTime = 0.15f;

    [HideInInspector]
    public float Accuracy = 0.1f;

    [HideInInspector]
    public float Shadow = 3.5f;


    [HideInInspector]
    public int FruitMax = 3;

    [HideInInspector]
    public float MinZ = -1;

    [HideInInspector]
    public float MaxZ = -20;

    [HideInInspector]
    public float StepByZ = -1.75f;

    [HideInInspector]
    public float OffsetMaxX = 0.4f;

    [HideInInspector]
    public float ForceMin = 13f;

    [HideInInspector]
    public float ForceMax = 16;

    [HideInInspector]
    public float IntervalMin = 0.7f;

    [HideInInspector]
    public float IntervalMax = 1f;

    [HideInInspector]
    public float ForceTorqueFruitMin = 250;

    [HideInInspector]
    public float ForceTorqueFruitMax = 400;

    [HideInInspector]
    public float Bet = 200;

    [HideInInspector]
    public float Сoefficient = 0.01f;
    #endregion

    #region Text
    [HideInInspector]
    public string MessageTotalSeconds = "{0}\n";

    [HideInInspector]
    public string MessageGo = "GO!";
    #endregion
}
