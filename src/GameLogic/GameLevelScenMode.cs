/*
 * Internal enum of four modes numbered 0 to 3; smEmpty is the default.
 */
namespace GameLogic
{
	internal enum GameLevelScenMode
	{
		smEmpty,
		smPayout,
		smSpin,
		smCoins
	}
}
