/*
 * Drives the card-selection screen through three states. A show call sets IntroAnimation and fills
 * every card face with one card. An animation event then pauses the clip and moves to Selection. A
 * card click keeps only that card's panel visible, resumes the clip and moves to OutroAnimation. A
 * later animation event starts a 180-second timer when the bonus-game description is shown. The
 * timer running out, or the coins OK button, closes the screen, hides both descriptions and raises
 * Hided.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using Object = UnityEngine.Object;

public class CardsOfFateView : MonoBehaviour
{
  public event Action Hided;
  [SerializeField] protected UILabel[] cardsNames;
  [SerializeField] protected UISprite[] cardsFronts;
  [SerializeField] protected UIButton[] cardsButtons;
  [SerializeField] protected UIPanel[] cardsPanels;
  [SerializeField] protected BonusGameCardDescriptionView bonusGameCardDescription;
  [SerializeField] protected CoinsCardDescriptionView coinsCardDescription;
  private Animation cachedAnimation;
  private State currentState;

  public Animation CachedAnimation
  {
    get
    {
      if (cachedAnimation == null)
      {
        cachedAnimation = GetComponent<Animation>();
      }
      return cachedAnimation;
    }
  }

  /// <summary>
  /// Binds buttons 0 to 4 to card indices 0 to 4, so cardsButtons and cardsPanels need at least
  /// five entries.
  /// </summary>
  private void Subscribe()
  {
    Subscribe(cardsButtons[0], Button1Click);
    Subscribe(cardsButtons[1], Button2Click);
    Subscribe(cardsButtons[2], Button3Click);
    Subscribe(cardsButtons[3], Button4Click);
    Subscribe(cardsButtons[4], Button5Click);
  }

  protected void Start()
  {
    Subscribe();
    coinsCardDescription.OkButtonClick += CoinsCardDescription_OkButtonClick;
    bonusGameCardDescription.InstallButtonClick += BonusGameCardDescription_InstallButtonClick;
    bonusGameCardDescription.TimeFinished += BonusGameCardDescription_TimeFinished;
  }

  private void BonusGameCardDescription_InstallButtonClick()
  {
    SlibBridge.SendEvent(string.Format("CardsAd_{0}_Click", GameContext.GameLogic.Turn), 3);
    // The screen stays open after install; for a bonus card only the timer closes it.
    BaseGenericSingleton<SlibBridge>.Instance.LaunchSync(true);
  }

  private void BonusGameCardDescription_TimeFinished()
  {
    Hide();
  }

  private void CoinsCardDescription_OkButtonClick()
  {
    StopAllCoroutines();
    Hide();
  }

  private void Hide()
  {
    gameObject.SetActive(false);
    bonusGameCardDescription.Hide();
    coinsCardDescription.Hide();
    OnHided();
  }

  private void OnHided()
  {
    Action hided = Hided;
    if (hided != null)
    {
      hided();
    }
  }

  private void InitializeCards(CardOfFate card)
  {
    foreach (UISprite cardsFront in cardsFronts)
    {
      cardsFront.spriteName = card.spriteName;
    }
    foreach (UILabel cardsName in cardsNames)
    {
      // Names are shown as stored, without translation.
      cardsName.text = card.nameKey;
    }
  }

  private void PrepareAnimation(CardOfFate card)
  {
    InitializeCards(card);
    currentState = State.IntroAnimation;
    AudioManager.PlaySound("Cards of Fate - Intro FX");
  }

  public void ShowCoinsCard(CoinsCardOfFate card, long coins)
  {
    PrepareAnimation(card);
    coinsCardDescription.Show(card, coins);
    gameObject.SetActive(true);
  }

  public void ShowGameCard(CardOfFate card, SyncGameInfo info)
  {
    PrepareAnimation(card);
    bonusGameCardDescription.Show(card, info);
    gameObject.SetActive(true);
  }

  public void OnPlayFrameSoundAnimationEvent()
  {
    AudioManager.PlaySound("Fireball_Impact");
  }

  public void OnCardShownAnimationEvent()
  {
    // Only the bonus-game card gets a countdown; coin cards wait for OK.
    if (currentState == State.OutroAnimation && bonusGameCardDescription.IsShown)
    {
      bonusGameCardDescription.StartTimer(180);
    }
  }

  public void OnChooseCardAnimationEvent()
  {
    // Speed zero holds the clip on the choice frame until a click sets it back to 1. If a card was
    // clicked before this event, the state is already OutroAnimation, so the clip plays on.
    if (currentState == State.IntroAnimation)
    {
      CachedAnimation[CachedAnimation.clip.name].speed = 0;
      currentState = State.Selection;
    }
  }

  public void OnChangeMusicAnimationEvent()
  {
    AudioManager.ChangePlaylist("CardsOfFateMusic");
  }

  private void Button1Click()
  {
    ButtonClick(0);
  }

  private void Button2Click()
  {
    ButtonClick(1);
  }

  private void Button3Click()
  {
    ButtonClick(2);
  }

  private void Button4Click()
  {
    ButtonClick(3);
  }

  private void Button5Click()
  {
    ButtonClick(4);
  }

  private void ButtonClick(int index)
  {
    // Clicks during IntroAnimation are accepted too; clicks after a choice are ignored.
    if ((currentState == State.IntroAnimation) || (currentState == State.Selection))
    {
      AudioManager.PlaySound("Crystal_Magic_04");
      foreach (UIPanel card in cardsPanels)
      {
        card.alpha = 0;
      }
      // The chosen position reveals the same shared card content as any other.
      cardsPanels[index].alpha = 1;
      currentState = State.OutroAnimation;
      PlayOutroAnimation();
    }
  }

  private void PlayOutroAnimation()
  {
    AnimationState state = CachedAnimation[CachedAnimation.clip.name];
    state.speed = 1;
  }

  private void Subscribe(UIButton button, EventDelegate.Callback callback)
  {
    button.onClick.Add(new EventDelegate(callback));
  }

  private enum State
  {
    IntroAnimation,
    Selection,
    OutroAnimation
  }
}
