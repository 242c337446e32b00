/*
 * A win class with an int value and two pairs of bounds, matching the parameters of
 * IGameLogic.setDistribute.
 */
namespace GameLogic
{
	public struct GameClassWinAndValue
	{
		public GameClassWin type;

		public int value;

		public int min_value;

		public int max_value;

		public int perform_min_value;

		public int perform_max_value;
	}
}
