/// <summary>
/// Two-value enum for top or bottom placement; TOP is zero and the default.
/// </summary>
public enum iAdGravity
{
	TOP,
	BOTTOM
}
