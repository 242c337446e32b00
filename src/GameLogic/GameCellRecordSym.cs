/*
 * A cell position plus the integer symbol at it; this is the element type of the freeze list
 * returned by IGameLogic.
 */
namespace GameLogic
{
	public struct GameCellRecordSym
	{
		public int col;

		public int row;

		public int sym;
	}
}
