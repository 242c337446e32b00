/*
 * Three values: slNone is zero and the default, then slLeft and slRight.
 */
namespace GameLogic
{
	public enum GameWinSideLine
	{
		slNone,
		slLeft,
		slRight
	}
}
