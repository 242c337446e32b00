/*
 * Panel for a coin-prize card: fills the translated description, the artefact's title and sprite
 * and the bonus text, and raises OkButtonClick when its button is pressed.
 */
using System;
using UnityEngine;

public class CoinsCardDescriptionView : MonoBehaviour
{
  public event Action OkButtonClick;
  [SerializeField] protected UILabel coinsBonusLabel;
  [SerializeField] protected UILabel descriptionLabel;
  [SerializeField] protected UILabel itemTitleLabel;
  [SerializeField] protected UIButton okButton;
  [SerializeField] protected UISprite itemSprite;

  protected void Start()
  {
    okButton.onClick.Add(new EventDelegate(OnOkButtonClick));
  }

  public void Hide()
  {
    gameObject.SetActive(false);
  }

  public void Show(CoinsCardOfFate card, long coins)
  {
    gameObject.SetActive(true);
    // Requires a localization manager, a card and its fateItem; none of them is null-checked here.
    LocalizationManager localizationManager = LocalizationManager.Instance;
    descriptionLabel.text = localizationManager.GetTranslationText(card.descriptionKey);
    FateItem fateItem = card.fateItem;
    itemTitleLabel.text = localizationManager.GetTranslationText(fateItem.titleKey);
    itemSprite.spriteName = fateItem.spriteName;
    // The translated coinsBonusKey is formatted with the prize.
    coinsBonusLabel.text = localizationManager.GetTranslation(fateItem.coinsBonusKey).GetFormatedText(coins);
  }

  private void OnOkButtonClick()
  {
    Action okButtonClick = OkButtonClick;
    if (okButtonClick != null)
    {
      okButtonClick();
    }
  }
}
