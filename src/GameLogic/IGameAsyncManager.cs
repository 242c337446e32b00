/*
 * Reads and changes the coin balance and reports the current win, loss, state, level and
 * experience. getLevelAndPart returns a level and passes its fractional part out.
 */
namespace GameLogic
{
	public interface IGameAsyncManager
	{
		long addCoins(long coins);

		void setCoins(long coins);

		long getCoins();

		long getCurrentWin();

		long getCurrentLoss();

		GameState getCurrentState();

		int getCurrentLevel();

		double getCurrentPartLevel();

		int getLevelAndPart(long exp, out double partLevel);

		bool is_move_to_next_level();

		long getExp();

		long getCurrentExpDiamond(int index_diamond);

		long getCurrentExpSpin();
	}
}
