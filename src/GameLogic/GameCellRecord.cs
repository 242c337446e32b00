/*
 * Column and row of a single grid cell, with the column first as in the other cell records.
 */
namespace GameLogic
{
	public struct GameCellRecord
	{
		public int col;

		public int row;
	}
}
