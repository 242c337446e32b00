/*
 * Runs a double-or-nothing round on a coin balance. Each turn draws a random number and compares
 * it with a win threshold read from configuration, then either doubles the balance or wipes it
 * out. The level, experience and state members of the manager interface return fixed neutral
 * values, so only coins and the current win or loss carry data.
 */
using System;

namespace GameLogic
{
	public class GameDoubler : IGameAsyncManager
	{
		const int max_distribute_precision = 1000;

		long coins;
		int distribute;

		long currentwin;
		long currentloss;
		Random random;

		public GameDoubler(IIOService iioService)
		{
			IConfigmanager cm = new Configmanager_ini(iioService,"exp");
			// A zero result falls back to 450, a threshold measured against
			// max_distribute_precision (1000).
			distribute = (int)Math.Round(Util.floatval(cm.getValue("doubler")));
			if (distribute == 0) {
				distribute = 450;
			}// end if

			setCoins(0);

			random = new Random();
		}
		
		public void turn ()
		{
			currentwin = 0;
			currentloss = 0;

			if (is_win ()) {
				currentwin += getCoins();
			} else {
				currentloss += getCoins();
			}// end if

			// The net change is +coins on a win and -coins on a loss, so the balance either
			// doubles or drops to exactly zero.
			addCoins (currentwin - currentloss);
		}
		bool is_win ()
		{
			// Scales a draw in [0,1) to 0..1000 and rounds it. With distribute 450 the test holds
			// when the draw is below 0.4505, which is about a 45% win rate.
			return Math.Round (random.NextDouble () * max_distribute_precision) <= distribute;
		}

		public long getCurrentWin ()
		{
			return currentwin;
		}

		public long getCurrentLoss ()
		{
			return currentloss;
		}

		public long addCoins (long coins)
		{
			setCoins(getCoins() + coins);
			return getCoins();
		}
		public void setCoins(long coins)
		{
			this.coins = coins;
		}
		public long getCoins()
		{
			return this.coins;
		}

		public GameState getCurrentState ()
		{
			return GameState.gsBasic;
		}
		
		public int getCurrentLevel ()
		{
			return 0;
		}
		
		public double getCurrentPartLevel ()
		{
			return 0.0;
		}

		public int getLevelAndPart (long exp,out double partLevel)
		{
			partLevel = 0.0;
			return 0;
		}
        public bool is_move_to_next_level()
        {
            return getCurrentWin() > 0;
        }

		public long getExp() {
			return 0;
		}
        public long getCurrentExpDiamond(int index_diamond)
        {
            return 0;
        }
		public long getCurrentExpSpin ()
		{
            return 0;
		}

	}
}
