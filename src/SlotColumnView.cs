using System;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class SlotColumnView : MonoBehaviour {
    private const int START_POSITION = 0;
    private const float UP_OFFSET = 0.3f;
    private const int VISIBLE_CARDS = 5;

    public enum Direction {
        Forward, // UP TO DOWN
		Backward // DOWN TO UP
    }

    private enum RotationState {
        FixedPosition,
        Delay,
        StartRotation,
        Rotation,
        EndRotation,
        QuickRotation,
        DramaticRotation
    }

    public Direction direction;
    [SerializeField]
    protected CardsFactory cardsFactory;

    [SerializeField]
    protected UnityEngine.Transform columnGrid;

    [SerializeField]
    protected float cellHight = 144;

    [SerializeField]
    protected float delay;

    [SerializeField]
    protected int dramaticRotationCardsAmount = 25;

    [SerializeField]
    protected float dramaticRotationSpeed = 25.6f;

    [SerializeField]
    protected int rotationCardsAmount = 25;

    [SerializeField]
    protected float rotationSpeed = 25.6f;

    [SerializeField]
    protected bool updatePanel;
    private Transform cachedTransform;
    private List<Card> cards;

    private EventDelegate.Callback currentCallback;
    private RotationState currentState;

    private SlotColumn generatedColumn;

    private int rotationCards;

    public event EventHandler AnimationFinish;

    public Transform CachedTransform {
        get {
            if (cachedTransform == null) {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    public bool IsEnabled { get; set; }

    protected void Awake() {
        cards = new List<Card>();
        IsEnabled = true;
    }

    #region Dramatic

    public void ActivateDramaticallyAnimation() {
        if (currentState == RotationState.FixedPosition) {
#if UNITY_EDITOR
            Debug.LogWarning(string.Format("Tried to enable dramatic animation on the fixed column {0}", this));
#endif
        } else if (currentState == RotationState.StartRotation ||
            currentState == RotationState.Rotation) {
            DramaticRotation();
        } else if (currentState == RotationState.EndRotation) {
#if UNITY_EDITOR
            Debug.LogWarning(string.Format("Tried to enable dramatic animation on the end rotation column {0}", this));
#endif
        } else if (currentState == RotationState.QuickRotation) {
#if UNITY_EDITOR
            Debug.LogWarning(string.Format("Tried to enable dramatic animation on the quick rotation column {0}",
                this));
#endif
        } else if (currentState == RotationState.DramaticRotation) {
#if UNITY_EDITOR
            Debug.LogWarning(string.Format("Tried to enable dramatic animation on the dramatic rotation column {0}",
                this));
#endif
        } else if (currentState == RotationState.Delay) {
            DramaticRotation();
        } else {
            throw new ArgumentOutOfRangeException();
        }
    }

    protected void DramaticRotation() {
        currentState = RotationState.DramaticRotation;
        var position = GetRotationTargetPosition();
        float distance = CachedTransform.localPosition.y - position;
        var movement = Mathf.Abs(distance)/cellHight;
        var time = movement/dramaticRotationSpeed;
        var method = UITweener.Method.Linear;
        currentCallback = EndRotation;
        Tween(position, time, method);
    }

    protected void EndRotation() {
        currentState = RotationState.EndRotation;
        var position = GetEndRotationTargetPosition();
        var time = 0.1f;
        var method = UITweener.Method.EaseOut;

        if (generatedColumn.ContainsScatter) {
            AudioManager.PlaySound("fx-reel-stop-bonus");
        } else {
            AudioManager.PlaySound("reel-stop");
        }

        currentCallback = OnAnimationFinish;
        Tween(position, time, method);
    }

    protected void QuickRotation() {
        currentState = RotationState.QuickRotation;
        var position = GetRotationTargetPosition();
        var distance = CachedTransform.localPosition.y - position;
        var movement = Mathf.Abs(distance)/cellHight;
        const float SPEED_MODIFIER = 4.0f;
        var time = movement/rotationSpeed;
        var method = UITweener.Method.EaseInOut;
        currentCallback = EndRotation;
        Tween(position, time/SPEED_MODIFIER, method);
    }

    protected void Rotation() {
        currentState = RotationState.Rotation;
        var position = GetRotationTargetPosition();
        float distance = CachedTransform.localPosition.y - position;
        var movement = Mathf.Abs(distance)/cellHight;
        var time = movement/rotationSpeed;
        var method = UITweener.Method.EaseInOut;
        currentCallback = EndRotation;
        Tween(position, time, method);
    }

    #endregion

    #region Animation

    public void Animate(SlotColumn slotColumn) {
        Animate(slotColumn, false);
    }

    public void AnimateDramatically(SlotColumn slotColumn) {
        Animate(slotColumn, true);
    }

	protected void StartRotation() {
        currentState = RotationState.StartRotation;
        var position = GetStartRotationTargetPosition();
        currentCallback = Rotation;
        var exitTime = UP_OFFSET;
		Tween(position, exitTime, UITweener.Method.EaseOut);
	}

    #endregion

    #region Stopping

    public void Stop() {
        if (currentState == RotationState.FixedPosition) {
#if UNITY_EDITOR
            Debug.LogWarning(string.Format("Tried to stop fixed slot column {0}", this));
#endif
        } else if (currentState == RotationState.StartRotation) {
            QuickRotation();
        } else if (currentState == RotationState.Rotation) {
            QuickRotation();
        } else if (currentState == RotationState.EndRotation) {
#if UNITY_EDITOR
            Debug.LogWarning(string.Format("Tried to stop end-rotation column {0}", this));
#endif
        } else if (currentState == RotationState.QuickRotation) {
#if UNITY_EDITOR
            Debug.LogWarning(string.Format("Tried to stop quick rotation column {0}", this));
#endif
        } else if (currentState == RotationState.DramaticRotation) {
#if UNITY_EDITOR
            Debug.LogWarning(string.Format("Tried to stop dramatic rotation column {0}", this));
#endif
        } else if (currentState == RotationState.Delay) {
            QuickRotation();
        } else {
            throw new ArgumentOutOfRangeException();
        }
    }

    private void AnimateScatters() {
        for(int i = 0; i < generatedColumn.Rows.Length; i++) {
            Card card = GetVisibleCardByIndex(i);
            var scatter = card as Scatter;

            if(scatter != null) {
                scatter.ShowSpecialAnimation();
            }
        }
    }

    #endregion

    #region Coroutines

    private IEnumerator Animation() {
        currentState = RotationState.Delay;
		var currentDelay = delay;

		while(currentDelay > 0 && currentState == RotationState.Delay) {
			currentDelay -= Time.deltaTime;
			yield return null;
		}

        if(currentState == RotationState.Delay) {
            StartRotation();
        }
    }

    #endregion

    #region Cards

    public Card CopyVisibleCardByIndex(int index) {
        Card original = GetVisibleCardByIndex(index);
        Card card = cardsFactory.CopyCard(original);
        var originTransform = original.CachedTransform;
        var cloneTransform = card.CachedTransform;
        cloneTransform.position = originTransform.position;
        cloneTransform.parent = originTransform.parent;
        cloneTransform.localScale = originTransform.localScale;

        return card;
    }

    public Card GetVisibleCardByIndex(int index) {
        if (currentState == RotationState.FixedPosition) {
            const int START_BUFFER = 1;
            return cards[index + START_BUFFER];
        } else {
            throw new Exception(string.Format("Couldn't get active card in the {0} state", currentState));
        }
    }

    public void Initialize(SlotColumn column) {
        AddRandomCards(1);
        CreateCards(column);
        AddRandomCards(1);
        RepositionCards();
    }

    private void AddCardToGrid(Card card) {
        card.CachedTransform.parent = columnGrid;
        card.CachedTransform.localScale = Vector3.one;
        cards.Add(card);

        if (updatePanel) {
            card.UpdatePanel();
        }
    }

    public void ReplaceCardByIndex(int index, Card newCard) {
        const int START_BUFFER = 1;
        var oldCard = cards[index + START_BUFFER];
        oldCard.Free();

        cards[index + START_BUFFER] = newCard;
    }

    private void AddRandomCards(int amount) {
        for (int i = 0; i < amount; i++) {
            var card = cardsFactory.GetRandomCard();
            AddCardToGrid(card);
        }
    }

    private void CreateCards(SlotColumn column) {
        foreach (int key in column.Rows) {
            var card = cardsFactory.GetCardByKey(key);
            AddCardToGrid(card);
        }

        generatedColumn = column;
    }

    private void GenerateCards(SlotColumn column, bool dramatically) {
        rotationCards = dramatically ? dramaticRotationCardsAmount : rotationCardsAmount;
        var randomCardsAmount = rotationCards - column.Rows.Length - 1;
        AddRandomCards(randomCardsAmount);
        CreateCards(column);
        AddRandomCards(1);
        RepositionCards();
    }

    #endregion

    private void Animate(SlotColumn slotColumn, bool dramatically) {
        if (IsEnabled) {
            GenerateCards(slotColumn, dramatically);
            ToStartPosition();
            StartCoroutine(Animation());
        } else {
            OnAnimationFinish();
        }
    }

    private string GetCardName(int number) {
        return number.ToString("D3");
    }

    private float GetEndRotationTargetPosition() {
        switch (direction) {
            case Direction.Forward:
                return GetRotationTargetPosition() + cellHight*UP_OFFSET;
            case Direction.Backward:
                return GetRotationTargetPosition() - cellHight*UP_OFFSET;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private float GetRotationTargetPosition() {
        switch (direction) {
            case Direction.Forward:
                return GetStartRotationTargetPosition() + (-cellHight*rotationCards - 2*cellHight*UP_OFFSET);
            case Direction.Backward:
                return GetStartRotationTargetPosition() - (-cellHight*rotationCards - 2*cellHight*UP_OFFSET);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private float GetStartRotationTargetPosition() {
        switch (direction) {
            case Direction.Forward:
                return START_POSITION + cellHight*UP_OFFSET;
            case Direction.Backward:
                return START_POSITION - cellHight*UP_OFFSET;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void OnAnimationFinish() {
        StayOnlyVisibleCards(VISIBLE_CARDS);
        ToStartPosition();
        currentState = RotationState.FixedPosition;

        if(generatedColumn.ContainsScatter) {
            AnimateScatters();
        }

        var handler = AnimationFinish;
        if (handler != null)
            handler(this, EventArgs.Empty);
    }

    private void RepositionCards() {
        switch (direction) {
            case Direction.Forward:
                RepositionForForwardDirection();
                break;
            case Direction.Backward:
                RepositionForBackwardDirection();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    #region Repositioning card

	private void RepositionForBackwardDirection() {
		if(cards.Count >= VISIBLE_CARDS) {
			for(int i = 0; i < VISIBLE_CARDS; i++) {
				var card = cards[i];
				card.CachedTransform.localPosition = new Vector3(START_POSITION, i * cellHight, START_POSITION);
			}

			if(cards.Count > VISIBLE_CARDS) {
				var number = -1;

				for(int i = VISIBLE_CARDS; i < cards.Count - VISIBLE_CARDS; i++) {
					var card = cards[i];
					card.CachedTransform.localPosition = new Vector3(START_POSITION, number * cellHight, START_POSITION);
					number--;
				}

				for(int i = cards.Count - 1; i >= cards.Count - VISIBLE_CARDS; i--) {
					var card = cards[i];
					card.CachedTransform.localPosition = new Vector3(START_POSITION, number * cellHight, START_POSITION);
					number--;
				}
			}
		}
	}

	private void RepositionForForwardDirection() {
        for (int i = 0; i < cards.Count; i++) {
            Card card = cards[i];
            const float ALLIGMENT_OFFSET = START_POSITION;
            card.CachedTransform.localPosition = new UnityEngine.Vector3(ALLIGMENT_OFFSET, i * cellHight,
                                                                         START_POSITION);
            card.gameObject.name = GetCardName(i);
        }
    }

    #endregion

    private void StayOnlyVisibleCards(int amount) {
        var shownCards = new List<Card>();
        for (int i = amount; i > 0; i--) {
            Card card = cards[cards.Count - i];
            shownCards.Add(card);
        }

        foreach(Card card in cards) {
            if(!shownCards.Contains(card)) {
                card.Free();
            }
        }

        cards = shownCards;
        RepositionCards();
    }

    private void ToStartPosition() {
        Vector3 localPosition = CachedTransform.localPosition;
        localPosition.y = START_POSITION;
        cachedTransform.localPosition = localPosition;
    }

    private void Tween(float target, float time, UITweener.Method method) {
        Vector3 position = CachedTransform.localPosition;
        position.y = target;

        if (time < 0.01f) {
            time = 0.01f;
        }

        var tweener = TweenPosition.Begin(gameObject, time, position);
        tweener.method = method;
        tweener.ignoreTimeScale = false;

        if (tweener.onFinished.Count == 0) {
            EventDelegate.Set(tweener.onFinished, TweenFinish);
        }
    }

    private void TweenFinish() {
        if(currentCallback != null) {
            currentCallback();
        }
    }
}
