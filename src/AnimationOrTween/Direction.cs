/*
 * Three-way direction enum whose values are -1, 0 and 1, so Toggle is the default.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle,
		Forward
	}
}
