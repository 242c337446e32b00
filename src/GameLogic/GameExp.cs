/*
 * Tracks an experience total, maps it to a level, and derives from that level which bet levels are
 * allowed and what crystals and spins are worth in experience. readConfig must run first: it loads
 * the comma-separated tables and calls prepare, which builds the cumulative start threshold of
 * each level that the level lookups use. setExp and addExp recompute the current level by scanning
 * those thresholds. The allowed bet window slides up every uplevel levels and is clamped to the
 * betlevels table. Experience prices are interpolated between S.min and S.max by where a bet sits
 * inside the current or previous level's window.
 */
using System;
namespace GameLogic
{
	public class GameExp
	{
		long exp;

		int currentlevel;
		bool is_move2next_level;

		int[] win_distribute;
		int[] nowin_distribute;
		int[] win_distribute_game_bonus;
		int[] nowin_distribute_game_bonus;

		long[] betlevels;
		public int [] wheel_of_fortune;
		long[] level_exp;
		int[] crystal_exp;
		int[] spin_exp;

		int uplevel;
		int max_num_betlevels;
		int num_betlevels_start;

		int num_level;
		long [] edge_expOfLevels;

		double k_s_min;
		double k_s_max;

		public GameExp ()
		{
			exp = 0;
			is_move2next_level = false;
		}
		
		//Uplevel
		//betlevel
		//level.exp
		//crystal.exp
		//spin.exp
		//num.betlevels.start

		public void readConfig(IConfigmanager cm)
		{
			char [] splitter = new char[]{','};

			wheel_of_fortune = Util.a_intval2 (cm.getValue ("wheel_of_fortune").Split (splitter));

			win_distribute = Util.a_intval2 (cm.getValue ("win.dist.crystal").Split (splitter));
			nowin_distribute = Util.a_intval2 (cm.getValue ("nowin.dist.crystal").Split (splitter));

			win_distribute_game_bonus = Util.a_intval2 (cm.getValue ("win.dist.bonusgame").Split (splitter));
			nowin_distribute_game_bonus = Util.a_intval2 (cm.getValue ("nowin.dist.bonusgame").Split (splitter));

			betlevels = Util.a_longval2 (cm.getValue ("betlevel").Split (splitter));
			level_exp = Util.a_longval2 (cm.getValue ("level.exp").Split (splitter));
			crystal_exp = Util.a_intval2 (cm.getValue ("crystal.exp").Split (splitter));
			spin_exp = Util.a_intval2 (cm.getValue ("spin.exp").Split (splitter));
			uplevel = Util.intval(cm.getValue ("uplevel"));
			num_betlevels_start = Util.intval(cm.getValue ("num.betlevels.start"));
			num_level = level_exp.Length;
			max_num_betlevels = Util.intval(cm.getValue("max_num_betlevels"));

			k_s_min = Util.floatval(cm.getValue("S.min"));
			k_s_max = Util.floatval(cm.getValue("S.max"));
			
			prepare();
		}
		/// <summary>
		/// edge_expOfLevels[i] is the experience at which level i starts. With level.exp
		/// 100,200,300 it becomes 0,100,300.
		/// </summary>
		void prepare ()
		{
			long _exp = 0;
			edge_expOfLevels = new long[num_level ];
			for (int i = 0; i < num_level; i++) {
				edge_expOfLevels[i] = _exp;
				_exp += getExpOfLevel (i);
			}
		}
		/// <summary>
		/// Turns a fractional level into experience. Level 1.5 with the table above gives 100 +
		/// floor(200*0.5) = 200. Level 0.0 and out-of-range levels give 0, which leaves exp
		/// unchanged.
		/// </summary>
		public void setLevel2Exp(double level)
		{
			long _exp = 0;
			int level_index = (int) level;
			if (level_index >= 0 && level_index < edge_expOfLevels.Length && level_index < level_exp.Length) {
				_exp = edge_expOfLevels[level_index];
				_exp += (long) Math.Floor(level_exp [level_index] * (level - level_index));
			}// end if

			if (_exp > 0) {
				setExp (_exp);
			}
		}
		public void setExp (long exp)
		{
			this.exp = exp;
			findCurrentLevel (0);
		}
		/// <summary>
		/// Scans forward from the given level while exp reaches each start threshold, so
		/// currentlevel ends on the last level reached. If exp is below the starting level's
		/// threshold, the loop breaks on its first test and currentlevel stays as it was.
		/// </summary>
		void findCurrentLevel (int level)
		{
			for (int il = level; il < edge_expOfLevels.Length; il++) {
				if (exp >= edge_expOfLevels [il]) {
					if (il != currentlevel) {
						currentlevel = il;
					}
				} else {
					break;
				}
			}
		}
		/// <summary>
		/// Works on the exp argument, not the stored total, by walking the intervals [b0,b). For
		/// exp 150 with 100,200,300 it returns level 1 and part (150-100)/200 = 0.25. Exp past the
		/// last interval, or negative, returns level_exp.Length with part 0.
		/// </summary>
		public int getLevelAndPart (long exp,out double partLevel) 
		{
			
			long b,b0;
			int il;

			b = 0;
			b0 = 0;
			for (il = 0; il < level_exp.Length; il++) {
				b = b0 + level_exp[il];
				if (exp >= b0 && exp < b ) {
					partLevel = (double) (exp - b0) / (double) (b - b0);
					return il;
				}// end if

				b0 = b;
			}// end if

			partLevel = 0.0;
			return il;
		}
		public long getExp()
		{
			return this.exp;
		}


		/// <summary>
		/// Scans only from the old level upward. is_move2next_level is overwritten on every call,
		/// but setExp never touches it.
		/// </summary>
		public long addExp(long exp)
		{
			int c_level = getCurrentLevel ();
			this.exp += exp;

			findCurrentLevel (c_level);
			is_move2next_level = (getCurrentLevel () != c_level);

			return getExp();
		}

        public bool is_move_to_next_level() {
            return is_move2next_level;
        }
		public int getCurrentLevel ()
		{
			return currentlevel;
		}

		public int getPrevLevel() {
			if (getCurrentLevel() > 0) {
				return getCurrentLevel() - 1;
			}
			return getCurrentLevel();
		}

		/// <summary>
		/// Gives the fraction of the current level's span already earned, e.g. 150 exp at level 1
		/// of 100,200,300 gives 50/200 = 0.25.
		/// </summary>
		public double getCurrentPartLevel ()
		{
			return (double) getExpOfStartLevel() / (double) getExpOfLevel ();
		}

		public long getExpOfStartLevel ()
		{
			return getExp() - getEdgeExpOfLevel(getCurrentLevel());
		}

		public long get_MaxBetlevelOfLevel()
		{
			return get_MaxBetlevelOfLevel(getCurrentLevel());
		}
		public long get_MaxBetlevelOfPrevLevel() {
			return get_MaxBetlevelOfLevel (getPrevLevel ());
		}

		public long get_MinBetlevelOfLevel()
		{
			return get_MinBetlevelOfLevel(getCurrentLevel());
		}
		public long get_MinBetlevelOfPrevLevel() {
			return get_MinBetlevelOfLevel (getPrevLevel ());
		}

		/// <summary>
		/// The top allowed bet index rises by one every uplevel levels, starting from
		/// num_betlevels_start-1. With uplevel 5 and start 3, levels 0-4 give index 2 and levels
		/// 5-9 give index 3, clamped to the table.
		/// </summary>
		private int get_index_MaxBetlevelOfLevel (int level)
		{
			int index = (int) Math.Floor((double) level / uplevel) + (num_betlevels_start - 1);
			if (index < 0) {
				index = 0;
			} else if (index >= betlevels.Length) {
				index = betlevels.Length - 1;
			}
			return index;
		}
		/// <summary>
		/// The window holds at most max_num_betlevels entries and ends at the max index. With max
		/// index 2 and max_num_betlevels 4, the start clamps to 0.
		/// </summary>
		private int get_index_MinBetlevelOfLevel(int level)
		{
			int index = get_index_MaxBetlevelOfLevel (level);
			index -= (max_num_betlevels - 1);
			if (index < 0) {
				index = 0;
			}
			return index;
		}

		public long get_MinBetlevelOfLevel(int level)
		{
			return betlevels [get_index_MinBetlevelOfLevel(level)];
		}

		public long get_MaxBetlevelOfLevel(int level)
		{
			return betlevels [get_index_MaxBetlevelOfLevel(level)];
		}

		public long getExpOfLevel ()
		{
			return getExpOfLevel (getCurrentLevel());
		}
		/// <summary>
		/// Levels past the table end reuse its last value, and a null table yields 0. The unary
		/// plus has no effect.
		/// </summary>
		long getExpDataOfLevel (long[] c_exp,int level)
		{
			return c_exp != null ? level < c_exp.Length ? c_exp [level] :  + c_exp [c_exp.Length - 1] : 0;
		}
		int getExpDataOfLevel (int[] c_exp,int level)
		{
			return c_exp != null ? level < c_exp.Length ? c_exp [level] :  + c_exp [c_exp.Length - 1] : 0;
		}
		public long getExpOfLevel (int level)
		{
			return getExpDataOfLevel(level_exp,level);
		}
		public long getEdgeExpOfLevel (int level)
		{
			return getExpDataOfLevel(edge_expOfLevels,level);
		}

		/// <summary>
		/// Maps the bet linearly from the window's min..max onto S.min..S.max and scales exp by the
		/// result, rounding up. Example: window 10..50, S 0.5..1.0 and bet 30 give k_s 0.75, so exp
		/// 10 costs 8. A single-entry window uses S.max.
		/// </summary>
		long getPriceExpWithSmallerBetlevel(long exp,long betlevel)
		{
			double k_s = get_MaxBetlevelOfLevel () == get_MinBetlevelOfLevel () ? k_s_max : (k_s_max - k_s_min) * (betlevel - get_MinBetlevelOfLevel ()) / (get_MaxBetlevelOfLevel () - get_MinBetlevelOfLevel ()) + k_s_min;
			
			return (int) Math.Ceiling(k_s * exp);
			
		}
		/// <summary>
		/// Uses the same interpolation, but against the window of getPrevLevel (one level below, or
		/// level 0).
		/// </summary>
		long getPrevPriceExpWithSmallerBetlevel(long exp,long betlevel)
		{
			double k_s = get_MaxBetlevelOfPrevLevel () == get_MinBetlevelOfPrevLevel () ? k_s_max : (k_s_max - k_s_min) * (betlevel - get_MinBetlevelOfPrevLevel ()) / (get_MaxBetlevelOfPrevLevel () - get_MinBetlevelOfPrevLevel ()) + k_s_min;
			
			return (long) Math.Ceiling(k_s * exp);
			
		}
		public long getPriceExpOfCrystal (long betlevel)
		{
			return getPriceExpWithSmallerBetlevel(getExpDataOfLevel(crystal_exp,getCurrentLevel()),betlevel);
		}
		public long getPrevPriceExpOfCrystal (long betlevel)
		{
			return getPrevPriceExpWithSmallerBetlevel(getExpDataOfLevel(crystal_exp, getPrevLevel ()),betlevel);
		}
		public long getPriceExpOfSpin (long betlevel)
		{
			return getPriceExpWithSmallerBetlevel(getExpDataOfLevel(spin_exp,getCurrentLevel()),betlevel);
		}
		/// <summary>
		/// Chooses the same level that getPrevLevel returns.
		/// </summary>
		public long getPrevPriceExpOfSpin (long betlevel)
		{
			int level = 0;
			if (getCurrentLevel () > 0) {
				level = getCurrentLevel () - 1;
			} else {
				level = getCurrentLevel ();
			}// end if
			return getPrevPriceExpWithSmallerBetlevel(getExpDataOfLevel(spin_exp,level),betlevel);
		}
		public int[] getDistributeBonusCrystal (bool is_win)
		{
			if (is_win) {
				return win_distribute;
			} else {
				return nowin_distribute;
			}// end if
		}

		/// <summary>
		/// Returns 0 for a null table or an index outside it.
		/// </summary>
		public int getDistributeGameBonus (int nBonusGame,bool is_win)
		{
			if (is_win) {
				if (win_distribute_game_bonus!=null && nBonusGame >= 0 && nBonusGame < win_distribute_game_bonus.Length) {
					return win_distribute_game_bonus[nBonusGame];
				}// end if
			} else {
				if (nowin_distribute_game_bonus!=null && nBonusGame >= 0 && nBonusGame < nowin_distribute_game_bonus.Length) {
					return nowin_distribute_game_bonus[nBonusGame];
				}// end if
			}// end if
			return 0;
		}

		/// <summary>
		/// Copies the current level's window, inclusive at both ends. With min index 0 and max
		/// index 2 it returns betlevels[0..2].
		/// </summary>
		public long[] getAllowBetlevels()
		{
			int index_end = get_index_MaxBetlevelOfLevel (getCurrentLevel());
			int index_start = get_index_MinBetlevelOfLevel (getCurrentLevel());

			int num_levels = index_end - index_start + 1 ;
			long [] levels = new long[num_levels];
			Array.Copy (betlevels, index_start, levels, 0, num_levels);
			return levels;
		}
		/// <summary>
		/// Clamps the bet to the window, then snaps it down to the table entry at or below it. With
		/// ascending betlevels 10,20,50, a bet of 35 becomes 20.
		/// </summary>
		public long realBetlevel(long betlevel){
			if (betlevel < get_MinBetlevelOfLevel ()) {
				return get_MinBetlevelOfLevel ();
			} else if (betlevel > get_MaxBetlevelOfLevel ()) {
				return get_MaxBetlevelOfLevel ();
			}// end if

			return betlevels [get_indexBetlevel(betlevel)];


		}

		/// <summary>
		/// For an ascending table, returns the last index whose entry is at most the bet. A bet
		/// below the first entry matches no interval and also returns the last index.
		/// </summary>
		int get_indexBetlevel(long betlevel)
		{
			for (int il = 0; il < betlevels.Length - 1; il++) {
				if (betlevel >= betlevels [il] && betlevel < betlevels [il + 1]) {
					return il;
				}// end if
			}
			return betlevels.Length - 1;
		}

		/// <summary>
		/// Steps down one table entry when the bet lies above the window minimum and at most its
		/// maximum. Bets at or outside that range are only clamped and snapped by realBetlevel.
		/// </summary>
		public long setPrevBetLevel(long betlevel) {
			
			if (betlevel > get_MinBetlevelOfLevel() &&  betlevel <= get_MaxBetlevelOfLevel()) {
				int index = get_indexBetlevel (betlevel);
				if (index > 0) {
					return betlevels [index - 1];
				}// end if

				return betlevels [0];
			}// end if

			return realBetlevel (betlevel);
        }
		/// <summary>
		/// Steps up one table entry when the bet is at or above the window minimum and below its
		/// maximum. Otherwise the bet is only clamped and snapped.
		/// </summary>
		public long setNextBetLevel(long betlevel) {
			if (betlevel >= get_MinBetlevelOfLevel() &&  betlevel < get_MaxBetlevelOfLevel()) {
				int index = get_indexBetlevel (betlevel);
				if (index < betlevels.Length - 1) {
					return betlevels [index + 1] ;
				}// end if
				return betlevels [betlevels.Length - 1];
			}// end if
			return realBetlevel (betlevel);
		}
		/// <summary>
		/// Gives the bet's position inside the window as a fraction. With window indices 2..5 and
		/// the bet at index 3, the result is (3-2+1)/4 = 0.5. At or above the top index it is 1,
		/// and below the start it is 0.
		/// </summary>
		public double getCurrentPartIndexBetLevel(long betlevel) {
			int index_start = get_index_MinBetlevelOfLevel(getCurrentLevel ());
			int index_end = get_index_MaxBetlevelOfLevel(getCurrentLevel ());
			int betlevelindex = get_indexBetlevel (betlevel);
			if (betlevelindex < index_start) {
				return 0;
			} else if (betlevelindex >= index_end) {
				return 1;
			}

			return (betlevelindex - index_start + 1) / (double) (index_end - index_start + 1);

		}
	} // end GameExp Class
} // end namspace
