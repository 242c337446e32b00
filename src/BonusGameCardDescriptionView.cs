/*
 * Panel for a bonus-game card: shows the card description, game name and icon, runs a countdown on
 * its CircleClock and raises InstallButtonClick when the install button is pressed. IsShown lets a
 * parent tell whether this panel is in use.
 */
using System;
using UnityEngine;

public class BonusGameCardDescriptionView : MonoBehaviour
{
  [SerializeField] protected UITexture gameIcon;
  [SerializeField] protected UILabel gameName;
  [SerializeField] protected CircleClock clock;
  [SerializeField] protected UILabel descriptionLabel;
  [SerializeField] protected UIButton installButton;
  public event Action InstallButtonClick;

  /// <summary>
  /// Handlers attach straight to the clock's event, so clock must be assigned before anyone
  /// subscribes.
  /// </summary>
  public event Action TimeFinished
  {
    add
    {
      clock.TimeFinished += value;
    }
    remove
    {
      clock.TimeFinished -= value;
    }
  }

  protected void Start()
  {
    installButton.onClick.Add(new EventDelegate(OnInstallButtonClick));
  }

  public void Hide()
  {
    gameObject.SetActive(false);
    IsShown = false;
  }

  public bool IsShown
  {
    get;
    private set;
  }

  public void Show(CardOfFate card, SyncGameInfo info)
  {
    // Without a LocalizationManager the labels keep their old text but the icon is still set. A
    // null card or info skips only its own fields.
    IsShown = true;
    gameObject.SetActive(true);
    LocalizationManager localizationManager = LocalizationManager.Instance;
    if (localizationManager != null)
    {
      if (card != null)
      {
        descriptionLabel.text = localizationManager.GetTranslationText(card.descriptionKey);
      }
      if (info != null)
      {
        gameName.text = localizationManager.GetTranslationText(info.name);
      }
    }
    if (info != null)
    {
      gameIcon.mainTexture = info.texture;
    }
  }

  public void StartTimer(int seconds)
  {
    clock.StartTime(seconds);
  }

  private void OnInstallButtonClick()
  {
    Action installButtonClick = InstallButtonClick;
    if (installButtonClick != null)
    {
      installButtonClick();
    }
  }
}
