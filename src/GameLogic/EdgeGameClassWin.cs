/*
 * Pairs a double minimum payout with a win class in maxClassWin; a default value holds 0 and
 * cwNone.
 */
namespace GameLogic
{
	public struct EdgeGameClassWin
	{
		public double min_payout;

		public GameClassWin maxClassWin;
	}
}
