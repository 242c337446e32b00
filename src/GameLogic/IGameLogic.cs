/*
 * Contract for one slot game engine. Settings arrive through readConfig from an IConfigmanager. A
 * spin runs through turn, and its outcome is read back through the roller grids, the per-cell
 * queries, the win list and the total win list. A payout distribution is built with
 * clearDistribute, setDistribute and setEdgeGameWin and applied by performDistribute. The current
 * and next state are held apart, so setState takes both.
 */
using System.Collections.Generic;

namespace GameLogic
{
	public interface IGameLogic
	{
		void readConfig(IConfigmanager cm);

		bool turn();

		void start();

		void setState(GameState currentState, GameState nextState);

		void clearState();

		GameState getCurrentState();

		GameState getNextState();

		List<GameCellRecordSym> get_freeze_list();

		void clearDistribute();

		/// <summary>
		/// The arguments match the fields of GameClassWinAndValue, but in a different order: the
		/// perform bounds come before min_value and max_value, so pass them by position with care.
		/// </summary>
		void setDistribute(GameClassWin type, int value, int perform_min_value, int perform_max_value, int min_value, int max_value);

		void setEdgeGameWin(GameClassWin type, int max_win);

		void performDistribute();

		bool is_can_define_payout();

		bool is_must_addwin();

		bool is_must_pay_spin();

		int addExpCrystal(int[] distribute, long value_exp);

		int addGameBonus(int nBonusGame, int distribute);

		int getCurrentMultipier();

		void setCurrentMultipier(int multiplier);

		int[][] getRoller();

		int[][] getFullRoller();

		int getDramaticRoll();

		int[] getOverload();

		bool is_freeze(int col, int row);

		bool is_hold(int col, int row);

		int get_sym(int col, int row);

		bool is_wild_sym();

		List<GameWinRecord> getListWin();

		List<GameTotalWinRecord> getTotalWin();

		void setLeftFreespin(int left_freespin);

		int leftSpin();

		int getRow();

		int getCol();

		int[] getPos();

		void SetDebug(DebugManager debug);

		void logScenPosition();

		void setScenPosition(string value);
	}
}
