/// <summary>
/// Enum choosing no axis, a pair of axes or all three; None is zero and the default.
/// </summary>
public enum RandomMoveCoordinates
{
	None,
	XY,
	XZ,
	YZ,
	XYZ
}
