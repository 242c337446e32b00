/*
 * Runs a three-ring wheel of fortune as a MinigameController. Both start calls play the intro,
 * which fills the sector labels with prizes derived from the max bet and then enables the spin
 * button. In coins mode a click spins the rings in a sequence picked using GameLogic's
 * WheelOfFortune weights. Each spin overwrites coins, and the win popup shows the last value. In
 * Game mode circle3 lands on Bonus and the bonus popup is shown. When either popup hides, Hided is
 * raised with coins.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class WheelOfFortune : MinigameController
{
    private enum Mode
    {
        Coins,
        Game,
    }

    /// <summary>
    /// Shared targets for circle1 and circle2: Coins1–3 choose a prize sector and Arrow hands over
    /// to the next ring.
    /// </summary>
    private enum Circle21
    {
        Coins1,
        Coins2,
        Coins3,
        Arrow,
    }

    private enum Circle3
    {
        Bonus,
        Arrow,
    }

    private const string AnimationActiveCircle1 = "ActiveCircle1";
    private const string AnimationActiveCircle2 = "ActiveCircle2";
    private const string AnimationMegaBonus = "ActiveMegaBonus";
    private const string AnimationIntro = "Intro";
    private const string SoundWheelStop = "Wheel Stop Sound";
    private const string SoundWheelNext = "Next Wheel Sound";
    private const string MusicWheel = "Wheel Of Fortune";
    private const float RotationMinTime = 5f;
    private const float RotationMaxTime = 7.5f;
    /// <summary>
    /// Two full turns in the negative direction are added before the target offset. circle3 flips
    /// the sign and turns the other way.
    /// </summary>
    private const float RotationBegin = -720f;

    [SerializeField]
    protected UIButton button;
    [SerializeField]
    protected GameObject circle1;
    [SerializeField]
    protected GameObject circle2;
    [SerializeField]
    protected GameObject circle3;
    [SerializeField]
    protected Animation mainAnimation;
    [SerializeField]
    protected UILabel megaBonus;
    [SerializeField]
    protected UILabel[] sectors1;
    [SerializeField]
    protected UILabel[] sectors2;
    [SerializeField]
    protected UILabel[] sectors3;
    [SerializeField]
    protected UILabel[] sectors4;
    [SerializeField]
    protected UILabel[] sectors5;
    [SerializeField]
    protected UILabel[] sectors6;
    [SerializeField]
    protected GameObject view;
    [SerializeField]
    protected GameObject labels;
    [SerializeField]
    protected GameObject stars;

    private BonusGamePopup bonusGamePopup;
    private Transform buttonTransform;
    private long coins;
    private Mode currentMode;
    /// <summary>
    /// Seven values: indices 0–2 are circle2's prizes, 3–5 are circle1's, and 6 is the mega bonus.
    /// </summary>
    private long[] prizes;
    private AnimatedWinPopup winPopup;

    protected void Start()
    {
        var popups = PopupsManager.Instance.wheelOfFortunePopups;
        winPopup = popups.coinsPopup;
        bonusGamePopup = popups.bonusGamePopup;
        GameObjectUtility.SetEventDelegate(button, ButtonClick);
        buttonTransform = button.transform;
    }

    public override void StartMiniGameWithoutAds()
    {
        currentMode = Mode.Coins;
        labels.SetActive(true);
        stars.SetActive(false);
        StartCoroutine(Intro());
    }

    public override void StartMiniGameWithAds()
    {
        currentMode = Mode.Game;
        labels.SetActive(false);
        stars.SetActive(true);
        StartCoroutine(Intro());
    }

    private void BonusGamePopup_Hided()
    {
        bonusGamePopup.Hided -= BonusGamePopup_Hided;
        Hide();
    }

    private void WinPopup_HideWinPopup()
    {
        winPopup.Hided -= WinPopup_HideWinPopup;
        Hide();
    }

    /// <summary>
    /// Spins circle2 onto an arrow, which resets coins to 0, then plays the animation that
    /// activates circle1.
    /// </summary>
    private IEnumerator ActivateCircle1()
    {
        yield return StartCoroutine(RotateCircle2Coroutine(Circle21.Arrow));
        mainAnimation.Play(AnimationActiveCircle1);
        AudioManager.PlaySound(SoundWheelStop);
        AudioManager.PlaySound(SoundWheelNext);
    }

    /// <summary>
    /// Spins circle3 onto an arrow, then waits for the full circle2 activation animation.
    /// </summary>
    private IEnumerator ActivateCircle2()
    {
        yield return StartCoroutine(RotateCircle3Coroutine(Circle3.Arrow));
        mainAnimation.Play(AnimationActiveCircle2);
        AudioManager.PlaySound(SoundWheelStop);
        AudioManager.PlaySound(SoundWheelNext);
        yield return new WaitForSeconds(mainAnimation[AnimationActiveCircle2].length);
    }

    private IEnumerator ActivateMegaBonus()
    {
        yield return StartCoroutine(RotateCircle1Coroutine(Circle21.Arrow));
        mainAnimation.Play(AnimationMegaBonus);
        AudioManager.PlaySound(SoundWheelStop);
        // Set after the spin because landing circle1 on its arrow has just cleared coins.
        coins = prizes[6];
        yield return new WaitForSeconds(mainAnimation[AnimationMegaBonus].length);
    }

    private IEnumerator BonusGame()
    {
        yield return StartCoroutine(RotateCircle3Coroutine(Circle3.Bonus));
        AudioManager.PlaySound(SoundWheelStop);
        bonusGamePopup.Show();
        bonusGamePopup.Hided += BonusGamePopup_Hided;
    }

    private void ButtonClick()
    {
        RotateWheel();
        // The button is moved far off-screen rather than disabled, so it cannot be clicked again
        // this round.
        buttonTransform.localPosition = new Vector3(10000, 0, 0);
    }

    private IEnumerator CoinsGame()
    {
        yield return StartCoroutine(ActivateCircle2());
        var values = GameContext.GameLogic.WheelOfFortune;
        var value = MathUtility.GetRandom(0, 100);
        // The first two weights are cumulative thresholds. Example with weights 50 and 30: a roll
        // up to 50 pays on circle2, up to 80 pays on circle1, and anything higher goes through
        // circle1 to the mega bonus.
        if (value <= values[0])
        {
            yield return StartCoroutine(CoinsOnCircle2());
        }
        else if (value <= values[0] + values[1])
        {
            yield return StartCoroutine(CoinsOnCircle1());
        }
        else
        {
            yield return StartCoroutine(ActivateCircle1());
            yield return StartCoroutine(ActivateMegaBonus());
        }
        // coins holds whatever value the last spin in the chosen branch set.
        WinCoins();
    }

    private IEnumerator CoinsOnCircle1()
    {
        yield return StartCoroutine(ActivateCircle1());
        var element = MathUtility.SelectRandomValue(Circle21.Coins1, Circle21.Coins2, Circle21.Coins3);
        yield return StartCoroutine(RotateCircle1Coroutine(element));
        yield return new WaitForSeconds(1);
    }

    private IEnumerator CoinsOnCircle2()
    {
        var element = MathUtility.SelectRandomValue(Circle21.Coins1, Circle21.Coins2, Circle21.Coins3);
        yield return StartCoroutine(RotateCircle2Coroutine(element));
        yield return new WaitForSeconds(1);
    }

    private void Hide()
    {
        OnHided(coins);
    }

    private void Initialize(long maxBet)
    {
        // Example with maxBet 100: 150, 200, 250, 300, 350, 400, 800. The casts truncate, so
        // maxBet 3 gives 4 for the 1.5x prize.
        prizes = new[] { (long)(maxBet * 1.5f), maxBet * 2, (long)(maxBet * 2.5f), maxBet * 3, (long)(maxBet * 3.5f), maxBet * 4, maxBet * 8 };
        InitializeSectors(sectors1, prizes[0]);
        InitializeSectors(sectors2, prizes[1]);
        InitializeSectors(sectors3, prizes[2]);
        InitializeSectors(sectors4, prizes[3]);
        InitializeSectors(sectors5, prizes[4]);
        InitializeSectors(sectors6, prizes[5]);
        megaBonus.text = prizes[6].ToString(CultureInfo.InvariantCulture);
    }

    private void InitializeSectors(UILabel[] sectors, long value)
    {
        var text = value.ToString(CultureInfo.InvariantCulture);
        foreach (var sector in sectors)
        {
            sector.text = text;
        }
    }

    private IEnumerator Intro()
    {
        AudioManager.ChangePlaylist(MusicWheel);
        // The button stays disabled during the intro so a spin cannot start in the middle of the
        // animation.
        button.isEnabled = false;
        Initialize(GameContext.GameLogic.Bet.MaxBet);
        mainAnimation.Play(AnimationIntro);
        yield return new WaitForSeconds(mainAnimation[AnimationIntro].length);
        button.isEnabled = true;
    }

    private IEnumerator RotateCircle1Coroutine(Circle21 element)
    {
        // Unity's float Random.Range returns a spin time between 5 and 7.5 seconds.
        var time = UnityEngine.Random.Range(RotationMinTime, RotationMaxTime);
        var angle = RotationBegin;
        switch (element)
        {
            case Circle21.Coins1:
                // One of this prize's offsets is picked at random; the prize paid does not depend
                // on which. Example: Coins2 with offset 30 stops at -690 degrees and pays
                // prizes[4].
                angle += MathUtility.SelectRandomValue(-120, -30, 60, 150, 240);
                coins = prizes[3];
                break;
            case Circle21.Coins2:
                angle += MathUtility.SelectRandomValue(-150, -60, 30, 120);
                coins = prizes[4];
                break;
            case Circle21.Coins3:
                angle += MathUtility.SelectRandomValue(-90, 0, 180);
                coins = prizes[5];
                break;
            case Circle21.Arrow:
                angle += 90;
                // Landing on an arrow clears coins, so moving to the next ring never leaves a
                // prize behind.
                coins = 0;
                break;
            default:
                throw new ArgumentOutOfRangeException("element");
        }
        yield return StartCoroutine(StartTween(circle1, time, angle));
    }

    private IEnumerator RotateCircle2Coroutine(Circle21 element)
    {
        var time = UnityEngine.Random.Range(RotationMinTime, RotationMaxTime);
        var angle = RotationBegin;
        switch (element)
        {
            case Circle21.Coins1:
                angle += MathUtility.SelectRandomValue(-135, -120, -75, -30, 30, 75, 120);
                coins = prizes[0];
                break;
            case Circle21.Coins2:
                angle += MathUtility.SelectRandomValue(-150, -105, -45, 15, 60, 105);
                coins = prizes[1];
                break;
            case Circle21.Coins3:
                angle += MathUtility.SelectRandomValue(-120, -60, -15, 45, 135, 195);
                coins = prizes[2];
                break;
            case Circle21.Arrow:
                angle += MathUtility.SelectRandomValue(-180, -90, 0, 90, 180);
                coins = 0;
                break;
            default:
                throw new ArgumentOutOfRangeException("element");
        }
        yield return StartCoroutine(StartTween(circle2, time, angle));
    }

    private IEnumerator RotateCircle3Coroutine(Circle3 element)
    {
        var time = UnityEngine.Random.Range(RotationMinTime, RotationMaxTime);
        // Starts from +720. Bonus stops land on even multiples of 18 (GetRandom's result times
        // 36), and Arrow stops add 18 to land on odd multiples. Example: a roll of 2 gives Bonus
        // 792 and a tween target of -792.
        var angle = -RotationBegin;
        switch (element)
        {
            case Circle3.Bonus:
                angle += MathUtility.GetRandom(0, 3) * 18 * 2;
                break;
            case Circle3.Arrow:
                angle += MathUtility.GetRandom(0, 3) * 18 * 2 + 18;
                break;
            default:
                throw new ArgumentOutOfRangeException("element");
        }
        yield return StartCoroutine(StartTween(circle3, time, -angle));
    }

    private void RotateWheel()
    {
        switch (currentMode)
        {
            case Mode.Coins:
                StartCoroutine(CoinsGame());
                break;
            case Mode.Game:
                StartCoroutine(BonusGame());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Spins in three phases that together last time seconds. First, 1 s linear to 2 degrees. Next,
    /// an EaseOut from 2 to angle-2 over time-2 seconds. Last, a 1 s EaseIn to angle. Each phase's
    /// wait matches its tween duration, so the phases follow one another.
    /// </summary>
    private IEnumerator StartTween(GameObject circle, float time, float angle)
    {
        var tween = TweenRotationZ.Begin(circle, 1.0f, 2.0f);
        tween.method = UITweener.Method.Linear;
        yield return new WaitForSeconds(1);
        tween = TweenRotationZ.Begin(circle, time - 2, angle - 2);
        // The start value is set explicitly because Begin reads a wrapped eulerAngles value, which
        // would drop the turns already accumulated.
        tween.from = 2;
        tween.method = UITweener.Method.EaseOut;
        yield return new WaitForSeconds(time - 2);
        tween = TweenRotationZ.Begin(circle, 1.0f, angle);
        // Example: for angle -690, Begin would read about 28 from eulerAngles, but this phase has
        // to continue from -692.
        tween.from = angle - 2;
        tween.method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(1);
    }

    private void WinCoins()
    {
        AudioManager.PlaySound(SoundWheelStop);
        winPopup.Show(coins);
        // The handler unsubscribes itself on the first Hided, so each spin ends in one Hide.
        winPopup.Hided += WinPopup_HideWinPopup;
    }
}
