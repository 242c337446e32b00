/// <summary>
/// Extends CardOfFate with one public FateItem field, null until assigned.
/// </summary>
public class CoinsCardOfFate : CardOfFate
{
  // Fields
  public FateItem fateItem;
}
