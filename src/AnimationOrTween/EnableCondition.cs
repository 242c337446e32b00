/*
 * Enum of three options numbered 0 to 2; DoNothing is the zero default.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState
	}
}
