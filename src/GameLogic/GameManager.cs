/*
 * Runs spins for one slot mechanic and keeps the player's profile in the "profile" session. The
 * constructor reads the "exp" config into GameExp and its own settings, then loads the profile;
 * setGameLogic must follow before turn or any logic accessor is used, since logic is null until
 * then. Each turn charges the bet, lets the logic spin, scales line wins to coins, adds experience
 * and level-up bonuses, and saves the whole session. It also moves the bet level within GameExp's
 * bounds, runs a timed coin gift and schedules advertiser spins.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameLogic
{
	public class GameManager : IGameAsyncManager
	{
		const string config_exp = "exp";
		/// <summary>
		/// The debug manager is made only when the io service has a debug config of this name;
		/// otherwise debug stays null and SetDebug receives null.
		/// </summary>
		const string config_debug = "roller_win";
		const string session_name = "profile";

		const string key_coins = "coins";
		const string key_exp = "exp";
		const string key_betlevel = "betlevel";
		const string key_turn = "turn";
		const string key_gift_time = "gift.time";
		const string key_advertiser_turn = "advertiser.turn";
		const string key_advertiser_distrib = "advertiser.distrib";
		// the logic state is kept per mechanic: the key is followed by the GameLogicList number
		const string key_state = "state.";
		const string key_next_state = "next_state.";
		const string key_left_freespin = "left_freespin.";
		const string key_multiplier = "multiplier.";

		/// <summary>
		/// How many bonus game slots turn offers to the logic on each spin.
		/// </summary>
		const int num_bonusgame = 1;
		/// <summary>
		/// The symbol written on up to num_cell_advertiser free cells by SetNextAdvertiser.
		/// </summary>
		const int advertiser_sym = 21;
		const int num_cell_advertiser = 3;

		/// <summary>
		/// setGameLogic picks the logic's config file by (int)gameLogic, so this order must follow
		/// the GameLogicList numbers.
		/// </summary>
		static readonly string [] config_logic = { "mythicmaiden", "angler", "starburst", "jackhammer" };

		public GameExp exp;

		readonly IIOService io;
		readonly Random random;
		readonly DebugManager debug;
		ISessionManager session;
		IGameLogic logic;
		GameLogicList gameLogic;

		long coins;
		long betlevel;
		int current_turn;
		long currentwin;
		long currentloss;
		/// <summary>
		/// Wins added up over consecutive free-spin turns; set back to 0 on the first turn not in
		/// free-spin state.
		/// </summary>
		long subtotalwin;
		long current_exp_diamond;
		long current_price_diamond;
		long current_exp_spin;
		List<GameTotalWinRecord> total_win;
		List<GameBonusRecord> bonus;
		long gift_time;
		/// <summary>
		/// The turn number from which the next advertiser spin is due.
		/// </summary>
		int advertiser_turn;
		double advertiser_distrib;
		/// <summary>
		/// True between SetNextAdvertiser and RestoreFromAdvertiser; while set, isNeedAdvertiser is
		/// false.
		/// </summary>
		bool advertiser;

		long start_coins;
		string level_coins;
		long [] win_class;
		List<GameClassWinAndValue> distribute;
		long gift_period;
		long gift_coins;
		int advertiser_turns;
		long advertiser_coins;

		public GameManager (IIOService io)
		{
			this.io = io;
			random = new Random ();
			total_win = new List<GameTotalWinRecord> ();
			bonus = new List<GameBonusRecord> ();

			// One config manager feeds both GameExp and readConfig, so exp is ready before
			// read_profile calls exp.setExp.
			IConfigmanager cm = new Configmanager_ini (io, config_exp);
			exp = new GameExp ();
			exp.readConfig (cm);
			readConfig (cm);

			if (io.GetDebugConfigByName (config_debug) != null) {
				debug = new DebugManager (io);
			}// end if

			session = new SessionManager (io);
			session.startSession (session_name);
			read_profile ();
		}

		void readConfig (IConfigmanager cm)
		{
			start_coins = Util.longval (cm.getValue ("start.coins"));
			level_coins = cm.getValue ("level.coins");
			win_class = Util.a_longval3 (cm.getValue ("win.class"));
			gift_period = Util.longval (cm.getValue ("gift.time"));
			gift_coins = Util.longval (cm.getValue ("gift.coins"));
			advertiser_turns = Util.intval (cm.getValue ("advertiser.turns"));
			advertiser_coins = Util.longval (cm.getValue ("advertiser.coins"));

			distribute = new List<GameClassWinAndValue> ();
			// Reads one key per class from cwSmall to cwUltraBig, named by the enum value, e.g.
			// "dist.cwSmall"; each needs at least five numbers, as indices 0 to 4 are read.
			for (GameClassWin type = GameClassWin.cwSmall; type <= GameClassWin.cwUltraBig; type++) {
				int [] values = Util.a_intval3 (cm.getValue ("dist." + type));
				GameClassWinAndValue item = new GameClassWinAndValue ();
				item.type = type;
				item.value = values [0];
				item.perform_min_value = values [1];
				item.perform_max_value = values [2];
				item.min_value = values [3];
				item.max_value = values [4];
				distribute.Add (item);
			}// end for
		}

		void read_profile ()
		{
			// A new session starts with start_coins, a gift due gift_period seconds from now and
			// the first advertiser after advertiser_turns turns; experience, bet level, turn and
			// advertiser share are read from the session either way.
			if (session.is_newSession ()) {
				coins = start_coins;
				gift_time = now () + gift_period;
				advertiser_turn = advertiser_turns;
			} else {
				coins = session.getLongValue (key_coins);
				gift_time = session.getLongValue (key_gift_time);
				advertiser_turn = session.getIntValue (key_advertiser_turn);
			}// end if
			exp.setExp (session.getLongValue (key_exp));
			betlevel = exp.realBetlevel (session.getLongValue (key_betlevel));
			current_turn = session.getIntValue (key_turn);
			advertiser_distrib = Util.floatval (session.getValue (key_advertiser_distrib));
		}

		/// <summary>
		/// Only if the session can be read by read_rij does it replace the current one, reload the
		/// profile and save; otherwise nothing changes.
		/// </summary>
		public void convert_session_rij ()
		{
			SessionManager session_rij = new SessionManager (io);
			if (session_rij.read_rij (session_name)) {
				session = session_rij;
				read_profile ();
				save ();
			}// end if
		}

		public void save ()
		{
			session.setValue (key_coins, coins);
			session.setValue (key_exp, exp.getExp ());
			session.setValue (key_betlevel, betlevel);
			session.setValue (key_turn, current_turn);
			session.setValue (key_gift_time, gift_time);
			session.setValue (key_advertiser_turn, advertiser_turn);
			// Invariant culture keeps the decimal point, e.g. "0.5" rather than "0,5", so
			// Util.floatval can read it back in read_profile.
			session.setValue (key_advertiser_distrib, advertiser_distrib.ToString (CultureInfo.InvariantCulture));
			// Before setGameLogic, logic is null and only the profile fields are written.
			if (logic != null) {
				int n = (int) gameLogic;
				session.setValue (key_state + n, (int) logic.getCurrentState ());
				session.setValue (key_next_state + n, (int) logic.getNextState ());
				session.setValue (key_left_freespin + n, logic.leftSpin ());
				session.setValue (key_multiplier + n, logic.getCurrentMultipier ());
			}// end if
			session.save ();
		}

		public void setGameLogic (GameLogicList gameLogic)
		{
			this.gameLogic = gameLogic;
			logic = create_logic (gameLogic);
			logic.readConfig (new Configmanager (io, config_logic [(int) gameLogic]));

			int n = (int) gameLogic;
			// Restores the state saved for this mechanic; a stored multiplier of 0 or less is not
			// applied, leaving the logic's own value.
			logic.setState ((GameState) session.getIntValue (key_state + n), (GameState) session.getIntValue (key_next_state + n));
			logic.setLeftFreespin (session.getIntValue (key_left_freespin + n));
			if (session.getIntValue (key_multiplier + n) > 0) {
				logic.setCurrentMultipier (session.getIntValue (key_multiplier + n));
			}// end if
			logic.start ();

			// Cleared first, so the configured distribution does not stack on entries set by an
			// earlier call.
			if (logic.is_can_define_payout ()) {
				logic.clearDistribute ();
				foreach (GameClassWinAndValue item in distribute) {
					logic.setDistribute (item.type, item.value, item.perform_min_value, item.perform_max_value, item.min_value, item.max_value);
				}// end foreach
				logic.performDistribute ();
			}// end if
			logic.SetDebug (debug);
		}

		IGameLogic create_logic (GameLogicList gameLogic)
		{
			switch (gameLogic) {
			case GameLogicList.glAngler:
				return new GameLogicAngler (random);
			case GameLogicList.glStarburst:
				return new GameLogicStarburst (random);
			case GameLogicList.glJackHammer:
				return new GameLogicJackHammer (random);
			// Any other value falls back to Mythic Maiden.
			default:
				return new GameLogicMythicMaiden (random);
			}// end switch
		}

		#region turn

		bool is_must_pay ()
		{
			// A spin costs only if the logic requires payment and the next state is not free spin.
			return logic.is_must_pay_spin () && logic.getNextState () != GameState.gsFreespin;
		}

		/// <summary>
		/// One spin: charges the bet unless the spin is free, pays the lines at the bet level and
		/// multiplier, adds crystals, bonus games and the spin's experience. False means a
		/// continuous spin.
		/// </summary>
		public bool turn ()
		{
			// Charged before the logic spins; the cost is the bet value, e.g. bet level 50 takes
			// 50 coins, and a free spin takes 0.
			currentloss = is_must_pay () ? getBetValue () : 0;
			addCoins (-currentloss);

			bool ret = logic.turn ();

			currentwin = 0;
			foreach (GameWinRecord item in logic.getListWin ()) {
				if (item.type == GameTypeWin.wtBetline) {
					// Scales the logic's own records in place, so getListWin returns coin values
					// afterwards: a line value of 5 at bet level 20 and multiplier 2 becomes 200.
					item.value *= betlevel * logic.getCurrentMultipier ();
					currentwin += item.value;
				}// end if
			}// end foreach
			// currentwin is reported even when the logic does not let it be paid out.
			if (logic.is_must_addwin ()) {
				addCoins (currentwin);
			}// end if

			bool is_win = currentwin > 0;
			current_price_diamond = exp.getPriceExpOfCrystal (betlevel);
			// Crystal experience is the price of one crystal at this bet level times what
			// addExpCrystal returns.
			current_exp_diamond = current_price_diamond * logic.addExpCrystal (exp.getDistributeBonusCrystal (is_win), current_price_diamond);
			for (int n = 0; n < num_bonusgame; n++) {
				logic.addGameBonus (n, exp.getDistributeGameBonus (n, is_win));
			}// end for
			// Must run after currentwin is final, since it copies currentwin into the betline
			// totals.
			define_total_win ();

			// Only paid spins give spin experience; it is added to the win list as a record with
			// no cells.
			current_exp_spin = currentloss > 0 ? exp.getPriceExpOfSpin (betlevel) : 0;
			if (current_exp_spin > 0) {
				GameWinRecord record = new GameWinRecord ();
				record.type = GameTypeWin.wtExperience;
				record.classWin = GameClassWin.cwExpSpin;
				record.value = current_exp_spin;
				record.cells = new GameWinCellRecord[0];
				logic.getListWin ().Add (record);
			}// end if

			exp.addExp (current_exp_diamond + current_exp_spin);
			// bonus is rebuilt only on a level-up, so between level-ups getBonus keeps returning
			// the last level-up's list.
			if (exp.is_move_to_next_level ()) {
				define_bonus ();
			}// end if

			current_turn++;
			if (logic.getCurrentState () == GameState.gsFreespin) {
				subtotalwin += currentwin;
			} else {
				subtotalwin = 0;
			}// end if
			save ();
			return ret;
		}// end turn

		void define_total_win ()
		{
			total_win = new List<GameTotalWinRecord> (logic.getTotalWin ());
			for (int i = 0; i < total_win.Count; i++) {
				if (total_win [i].type == GameTypeWin.wtBetline) {
					GameTotalWinRecord item = total_win [i];
					item.value = currentwin;
					item.classWin = getClassWin (currentwin);
					total_win [i] = item;
				}// end if
			}// end for
		}

		/// <summary>
		/// Returns the highest class whose threshold times the bet the win reaches: with thresholds
		/// 5, 10 and 20 and bet 10, a win of 120 reaches 100 but not 200, giving cwSmall + 1; a
		/// zero win stays cwNone.
		/// </summary>
		GameClassWin getClassWin (long win)
		{
			GameClassWin ret = GameClassWin.cwNone;
			for (int i = 0; i < win_class.Length; i++) {
				if (win > 0 && win >= win_class [i] * getBetValue ()) {
					ret = GameClassWin.cwSmall + i;
				}// end if
			}// end for
			return ret;
		}

		void define_bonus ()
		{
			bool is_betlevel;
			int value;
			// Whether level.coins scales with the bet level is read from the string itself.
			Util.parseConfigWithBetLevel (level_coins, out is_betlevel, out value);

			bonus = new List<GameBonusRecord> ();
			add_bonus (GameClassBonus.cbCoins, Util.value_with_betlevel (is_betlevel, value, exp.get_MaxBetlevelOfLevel ()), 0);
			// The coin bonus is always the first entry and is the only one paid out here; the
			// others only report changes.
			addCoins (bonus [0].value);
			// A bigger bet level or crystal price is reported only when it rose over the previous
			// level.
			if (exp.get_MaxBetlevelOfLevel () > exp.get_MaxBetlevelOfPrevLevel ()) {
				add_bonus (GameClassBonus.cbBigBetlevel, exp.get_MaxBetlevelOfLevel (), exp.get_MaxBetlevelOfPrevLevel ());
			}// end if
			if (exp.getPriceExpOfCrystal (betlevel) > exp.getPrevPriceExpOfCrystal (betlevel)) {
				add_bonus (GameClassBonus.cbExp, exp.getPriceExpOfCrystal (betlevel), exp.getPrevPriceExpOfCrystal (betlevel));
			}// end if
		}

		void add_bonus (GameClassBonus type, long value, long lastValue)
		{
			GameBonusRecord record = new GameBonusRecord ();
			record.type = type;
			record.value = value;
			record.lastValue = lastValue;
			bonus.Add (record);
		}

		public List<GameBonusRecord> getBonus ()
		{
			return bonus;
		}

		public int getCurrentTurn ()
		{
			return current_turn;
		}

		public long getSubTotalWin ()
		{
			return subtotalwin;
		}

		public List<GameTotalWinRecord> getTotalWin ()
		{
			return total_win;
		}

		public List<GameWinRecord> getListWin ()
		{
			return logic.getListWin ();
		}

		#endregion

		#region logic

		public int leftSpin ()
		{
			return logic.leftSpin ();
		}

		public GameState getNextState ()
		{
			return logic.getNextState ();
		}

		public int getCurrentMultipier ()
		{
			return logic.getCurrentMultipier ();
		}

		public int [][] getRoller ()
		{
			return logic.getRoller ();
		}

		public int getCol ()
		{
			return logic.getCol ();
		}

		public int getRow ()
		{
			return logic.getRow ();
		}

		public bool is_freeze (int col, int row)
		{
			return logic.is_freeze (col, row);
		}

		public List<GameCellRecordSym> getFreezeList ()
		{
			return logic.get_freeze_list ();
		}

		public int getDramaticRoll ()
		{
			return logic.getDramaticRoll ();
		}

		#endregion

		#region bet

		public long getBetLevel ()
		{
			return betlevel;
		}

		/// <summary>
		/// The bet value is the bet level itself, with no per-line factor.
		/// </summary>
		public long getBetValue ()
		{
			return betlevel;
		}

		public long get_MaxBetlevelOfLevel ()
		{
			return exp.get_MaxBetlevelOfLevel ();
		}

		public double getCurrentBetLevel2MaxBetLevel ()
		{
			return (double) betlevel / exp.get_MaxBetlevelOfLevel ();
		}

		public long getCurrentCrystalPriceExp ()
		{
			return exp.getPriceExpOfCrystal (betlevel);
		}

		public bool is_allow_NextBetLevel ()
		{
			return betlevel < exp.get_MaxBetlevelOfLevel ();
		}

		public bool is_allow_PrevBetLevel ()
		{
			return betlevel > exp.get_MinBetlevelOfLevel ();
		}

		public long setNextBetLevel ()
		{
			betlevel = exp.setNextBetLevel (betlevel);
			return betlevel;
		}

		public long setPrevBetLevel ()
		{
			betlevel = exp.setPrevBetLevel (betlevel);
			return betlevel;
		}

		/// <summary>
		/// True when the next spin must be paid and the balance is below the bet.
		/// </summary>
		public bool is_DescreaseCoins ()
		{
			return is_must_pay () && getCoins () < getBetValue ();
		}

		/// <summary>
		/// Lowers the bet to the highest one the level allows that the balance covers.
		/// </summary>
		public long getMaxAllowedBetValue ()
		{
			// Keeps the last entry in array order that both the balance and the current bet cover,
			// else the first entry: with levels 1, 5, 10, 50, coins 30 and bet 50, the bet becomes
			// 10.
			long [] levels = exp.getAllowBetlevels ();
			long allowed = levels [0];
			foreach (long level in levels) {
				if (level <= getCoins () && level <= betlevel) {
					allowed = level;
				}// end if
			}// end foreach
			betlevel = allowed;
			return getBetValue ();
		}

		#endregion

		#region coins

		public long buyCoins (long coins)
		{
			return addCoins (coins);
		}

		static long now ()
		{
			return (long) Util.ToUnixTimeStamp (DateTime.Now);
		}

		public int getGiftTimeSec ()
		{
			// Clamped to 0 once the gift is due.
			return (int) Math.Max (0, gift_time - now ());
		}

		public string getGiftTimeStr ()
		{
			int sec = getGiftTimeSec ();
			// Minutes and seconds: 125 gives "02:05"; minutes are not capped, so 3700 gives
			// "61:40".
			return string.Format ("{0:00}:{1:00}", sec / 60, sec % 60);
		}

		public bool isGiftCoins ()
		{
			return getGiftTimeSec () <= 0;
		}

		public long takeGiftCoins ()
		{
			if (!isGiftCoins ()) {
				return 0;
			}// end if
			addCoins (gift_coins);
			// The next gift is timed from the moment of taking, not from the previous due time.
			gift_time = now () + gift_period;
			return gift_coins;
		}

		#endregion

		#region advertiser

		public void setUserDistribAdvertiseOrCoins (double distrib)
		{
			advertiser_distrib = distrib;
		}

		public bool isNeedAdvertiser ()
		{
			// Due once the turn count reaches advertiser_turn and no advertiser spin is pending.
			return !advertiser && current_turn >= advertiser_turn;
		}

		/// <summary>
		/// The coins of the coming advertiser, or 0 when it shows an ad (the user's share of ads).
		/// </summary>
		public long isNeedAdvertiserCoins ()
		{
			// advertiser_distrib is the chance of an ad: 0.3 returns 0 about 30% of the time;
			// NextDouble is below 1, so 0 always gives coins and 1 always gives 0.
			return random.NextDouble () < advertiser_distrib ? 0 : advertiser_coins;
		}

		/// <summary>
		/// The next spin stops at random positions with advertiser symbols on free cells.
		/// </summary>
		public void SetNextAdvertiser ()
		{
			// One random stop per reel strip, taken from the full reels.
			int [][] rollers = logic.getFullRoller ();
			string [] pos = new string[rollers.Length];
			for (int i = 0; i < rollers.Length; i++) {
				pos [i] = random.Next (rollers [i].Length).ToString ();
			}// end for

			int col = logic.getCol ();
			string [] syms = new string[col * logic.getRow ()];
			List<int> cells = new List<int> ();
			for (int k = 0; k < syms.Length; k++) {
				// Cells are row by row: with 5 columns, k = 7 is column 2, row 1. Frozen cells are
				// skipped.
				if (!logic.is_freeze (k % col, k / col)) {
					cells.Add (k);
				}// end if
			}// end for
			// At most three distinct cells, fewer if fewer are free; the other entries stay null
			// and string.Join writes them as empty.
			for (int i = 0; i < num_cell_advertiser && cells.Count > 0; i++) {
				int k = cells [random.Next (cells.Count)];
				cells.Remove (k);
				syms [k] = advertiser_sym.ToString ();
			}// end for

			logic.setScenPosition ("advertiser|" + string.Join (",", pos) + "|" + string.Join (",", syms));
			advertiser = true;
			// The next advertiser is counted from the current turn.
			advertiser_turn = current_turn + advertiser_turns;
		}

		public bool isAdvertiser ()
		{
			return advertiser;
		}

		public void RestoreFromAdvertiser ()
		{
			logic.setScenPosition (null);
			advertiser = false;
		}

		#endregion

		#region IGameAsyncManager implementation

		/// <summary>
		/// No bound is applied: turn passes the bet as a negative amount.
		/// </summary>
		public long addCoins (long coins)
		{
			setCoins (getCoins () + coins);
			return getCoins ();
		}

		public void setCoins (long coins)
		{
			this.coins = coins;
		}

		public long getCoins ()
		{
			return coins;
		}

		public long getCurrentWin ()
		{
			return currentwin;
		}

		public long getCurrentLoss ()
		{
			return currentloss;
		}

		public GameState getCurrentState ()
		{
			return logic.getCurrentState ();
		}

		public int getCurrentLevel ()
		{
			return exp.getCurrentLevel ();
		}

		public double getCurrentPartLevel ()
		{
			return exp.getCurrentPartLevel ();
		}

		public int getLevelAndPart (long value, out double partLevel)
		{
			return exp.getLevelAndPart (value, out partLevel);
		}

		public bool is_move_to_next_level ()
		{
			return exp.is_move_to_next_level ();
		}

		public long getExp ()
		{
			return exp.getExp ();
		}

		public long getCurrentExpDiamond (int index_diamond)
		{
			// A negative index gives the spin's total crystal experience; any other index gives
			// the price of one crystal.
			return index_diamond < 0 ? current_exp_diamond : current_price_diamond;
		}

		public long getCurrentExpSpin ()
		{
			return current_exp_spin;
		}

		#endregion
	}// end GameManager class
}// end namespace
