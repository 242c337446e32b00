/*
 * Enum with values -1, 0 and 1; DoNotDisable is zero and therefore the default value.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable,
		DisableAfterForward
	}
}
