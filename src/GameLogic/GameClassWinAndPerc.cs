/*
 * Ties a win class to a percentage and an average win amount, both as doubles.
 */
namespace GameLogic
{
	public struct GameClassWinAndPerc
	{
		public GameClassWin type;

		public double perc;

		public double avgWin;
	}
}
