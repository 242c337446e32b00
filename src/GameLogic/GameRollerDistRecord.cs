/*
 * Pairs an int sym with an int num; both default to zero.
 */
namespace GameLogic
{
	public struct GameRollerDistRecord
	{
		public int sym;

		public int num;
	}
}
