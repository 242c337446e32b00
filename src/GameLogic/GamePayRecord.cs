/*
 * Pay table row with an id, a win type and the int fields sym, num and value.
 */
namespace GameLogic
{
	public struct GamePayRecord
	{
		public int id;

		public GameTypeWin type;

		public int sym;

		public int num;

		public int value;
	}
}
