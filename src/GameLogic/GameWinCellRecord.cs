/*
 * A cell position with a flag telling whether that cell is part of a win.
 */
namespace GameLogic
{
	public struct GameWinCellRecord
	{
		public int col;

		public int row;

		public bool win;
	}
}
