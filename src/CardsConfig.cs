/// <summary>
/// Holds the two card decks: bonus-game cards and coin-prize cards.
/// </summary>
public class CardsConfig
{
  // Fields
  public CardOfFate[] bonusGameCards;
  public CoinsCardOfFate[] coinsCards;
}
