/// <summary>
/// Plain data holder of three public strings, each null until set.
/// </summary>
public class FateItem
{
  // Fields
  public string coinsBonusKey;
  public string spriteName;
  public string titleKey;
}
