/*
 * One entry of the list returned by getTotalWin: a win type, a long amount and its win class.
 */
namespace GameLogic
{
	public struct GameTotalWinRecord
	{
		public GameTypeWin type;

		public long value;

		public GameClassWin classWin;
	}
}
