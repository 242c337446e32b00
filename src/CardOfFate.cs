/// <summary>
/// Plain data for one card: description key, name key and front sprite.
/// </summary>
public class CardOfFate
{
  // Fields
  public string descriptionKey;
  public string nameKey;
  public string spriteName;
}
