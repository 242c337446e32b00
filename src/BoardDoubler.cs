/*
 * Runs the score board for the doubler bonus. Awake subscribes to bonus enter and exit messages,
 * then hides the object. On doubler enter, the board resets to 0 and slides in from above, and
 * AddScore adds to it. On doubler exit, it drops lower, plays a particle and starts a label scale
 * tween. That tween finishes in two stages: the first doubles the score and reverses the tween,
 * and the second adds the score to ScoreManager and slides the board out left. Bomb enter cancels
 * any tween and hides the board at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoardDoubler : MonoBehaviour {
    public ParticleSystem Particle;
    public UILabel doublerScore;
    public Vector3 vpIn;
    public Vector3 vpInLower;

    public Vector3 vpOutUp;
    public Vector3 vpOutLeft;

    public ParticleSystem particle;

    private GameObject gameObjectCached;
    private Transform transformCached;

    private TweenScale tweenScaleLabel;

    private int score;

    /// <summary>
    /// Maps a bonus fruit type to its enter handler. ModeBonusEnter ignores types with no entry.
    /// </summary>
    private Dictionary<Fruit.FruitType, Action> tableMode = new Dictionary<Fruit.FruitType, Action>(); 

    private void Awake()
    {
        gameObjectCached = gameObject;
        transformCached = transform;

        tweenScaleLabel = doublerScore.GetComponent<TweenScale>();
       
        // Subscribing happens in Awake, which runs once, so the listeners stay registered after
        // the object is deactivated below.
        Messenger<Fruit.FruitType, string>.AddListener(Events.MODE_BONUS_ENTER, ModeBonusEnter);
        Messenger<Fruit.FruitType>.AddListener(Events.MODE_BONUS_EXIT, ModeBonusExit);

        tableMode.Add(Fruit.FruitType.BOMB, ModeBombEnter);
        tableMode.Add(Fruit.FruitType.DOUBLER, ModeDoublerEnter);

        gameObjectCached.SetActive(false);
    }

    private void OnDestroy()
    {
        Messenger<Fruit.FruitType, string>.RemoveListener(Events.MODE_BONUS_ENTER, ModeBonusEnter);
        Messenger<Fruit.FruitType>.RemoveListener(Events.MODE_BONUS_EXIT, ModeBonusExit);
    }

    private void ModeBonusEnter(Fruit.FruitType fruitType, string message)
    {
        if (tableMode.ContainsKey(fruitType))
        {
            tableMode[fruitType]();
        }
    }

    private void ModeBombEnter()
    {
        LeanTween.cancel(gameObjectCached);

        Deactivate();

        ResetTweenScale();
    }

    /// <summary>
    /// Rewinds the tween and puts Complete_LabelScale back as its finish callback in place of
    /// Complete_LabelScaleUp. The next run therefore starts again at the doubling stage.
    /// </summary>
    private void ResetTweenScale()
    {
        tweenScaleLabel.tweenFactor = 0;

        tweenScaleLabel.RemoveOnFinished(new EventDelegate(Complete_LabelScaleUp));
        tweenScaleLabel.AddOnFinished(Complete_LabelScale);
        tweenScaleLabel.enabled = false;
    }

    private void ModeDoublerEnter()
    {
        gameObjectCached.SetActive(true);

        SetScore(0);

        transformCached.position = ComboManager.Instance.uiCamera.ViewportToWorldPoint(vpOutUp);

        // This local shadows the field. Only its y is used, so the board moves vertically from the
        // off-screen point above.
        var vpIn = ComboManager.Instance.uiCamera.ViewportToWorldPoint(this.vpIn);

        LeanTween.moveY(gameObjectCached, vpIn.y, 0.75f).setEase(LeanTweenType.easeOutQuart);
    }

    /// <summary>
    /// Doubles the shown score and cancels any LeanTween on this object, which stops a slide in
    /// progress.
    /// </summary>
    public void DoubleScoreUpdate()
    {
        SetScore(score*2);

        LeanTween.cancel(gameObjectCached);
    }

    private void SetScore(int score)
    {
        this.score = score;
        
        UpdateView();
    }

    private void ModeBonusExit(Fruit.FruitType fruitType)
    {
        if (fruitType != Fruit.FruitType.DOUBLER)
        {
            return;
        }
        
        // Exit is ignored when the board is not shown, for example after a bomb hid it.
        if (!gameObjectCached.activeSelf)
            return;

        var vpPoint = ComboManager.Instance.uiCamera.ViewportToWorldPoint(vpInLower);

        LeanTween.moveY(gameObjectCached, vpPoint.y, 0.75f).setEase(LeanTweenType.easeInQuart).setOnComplete(StartAnimationLabel);

    }

    private void StartAnimationLabel()
    {
        Particle.Play();

        tweenScaleLabel.PlayForward();

    }

    /// <summary>
    /// First finish of the scale tween. It doubles the score (e.g. 15 becomes 30), then swaps
    /// itself out for Complete_LabelScaleUp, so the reverse run ends in the second stage instead of
    /// doubling again.
    /// </summary>
    public void Complete_LabelScale()
    {
        SetScore(score * 2);

        tweenScaleLabel.RemoveOnFinished(new EventDelegate(Complete_LabelScale));
        tweenScaleLabel.AddOnFinished(Complete_LabelScaleUp);

        tweenScaleLabel.PlayReverse();
    }

    /// <summary>
    /// Second stage: it restores the tween for the next bonus, commits the doubled score, and waits
    /// 0.5 s before sliding out.
    /// </summary>
    private void Complete_LabelScaleUp()
    {
        ResetTweenScale();
     
        ScoreManager.Instance.AddScore(score);

        LeanTween.delayedCall(gameObjectCached, 0.5f, MoveToLeft);
    }

    

    /// <summary>
    /// Another route to the end. It commits the score and slides out at once, with no 0.5 s delay.
    /// </summary>
    public void TweenFinished()
    {
        ScoreManager.Instance.AddScore(score);

        MoveToLeft();
    }

    private void MoveToLeft()
    {
        var point = ComboManager.Instance.uiCamera.ViewportToWorldPoint(vpOutLeft);

        // The board is deactivated only after the slide left completes.
        LeanTween.moveX(gameObjectCached, point.x, 0.75f).setEase(LeanTweenType.easeOutQuart).setOnComplete(Deactivate);
    }

    private void Deactivate()
    {
        gameObjectCached.SetActive(false);
    }

    public void AddScore(int score)
    {
        this.score += score;

        UpdateView();
    }

    private void UpdateView()
    {
        doublerScore.text = score.ToString();
    }
}
