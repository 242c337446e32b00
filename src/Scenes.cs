/// <summary>
/// Scene names kept as constants, each string equal to its field name.
/// </summary>
public static class Scenes
{
	public const string Doubler = "Doubler";

	public const string Start = "Start";

	public const string Loading = "Loading";
}
