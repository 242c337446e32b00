/*
 * Base slot-machine round logic for a grid that defaults to 5 columns and 3 rows. It owns a Roller
 * for reel positions and overlaid symbols, a BetLine that scores the visible grid, and an optional
 * smart roller driven by win distributions. After construction, readConfig loads these objects,
 * and start shows a non-winning opening grid and creates the smart roller. Each turn advances the
 * basic/freespin state, takes positions from a scenario line, a debug snapshot, the smart roller
 * or a plain spin, overlays frozen symbols, scores the grid and marks used cells before choosing
 * the next state. Subclasses change behaviour through the virtual hooks.
 */
using System;
using System.Collections.Generic;
namespace GameLogic
{
	public abstract class GameLogicClassic : IGameLogic
	{
		protected const string tagLogScenPosition = "position";
		/// <summary>
		/// Symbol codes are 0 for scatter, 1 for wild and 2 for crystal. Bonus-game symbols start
		/// at 22 and are offset by the bonus game number.
		/// </summary>
		protected const int scatter_sym = 0;
		protected const int wild_sym = 1;
		protected const int crystal_sym = 2;
		protected const int advertiser_sym = 21;
		protected const int max_random_turn_for_not_win = 50;

		protected const int n_scatter_drammatic = 2;

		/// <summary>
		/// Probabilities in this class are expressed out of 1000.
		/// </summary>
		protected const int max_distribute_precision = 1000;

		protected const int num_cell_bonusgame = 3;
		protected const int bonusgame_sym = 22;
		protected Random random;
		protected Roller roller;
		protected BetLine betline;
		protected PayLine payline;
		protected GameState currentState;
		protected GameState nextState;
		protected int multiplier;
		protected int row;
		protected int col;

		protected bool check_left;
		protected bool check_right;
		protected int [][] roller_win;
		protected int left_freespin;

		protected RollerDistributeClassic smart_roller;
		protected int [] pos;
		protected bool skip_crystal;

		protected DebugManager debug;

		protected List<GameCellRecordSym> freeze_list;
		protected List<GameCellRecord> hold_list; 

		protected string currentScenPositionLine;

		/// <summary>
		/// Leaves random, roller, betline and the lists unset.
		/// </summary>
		public GameLogicClassic ()
		{
		}
		public GameLogicClassic (Random random)
		{
			// init_param must run before init_check_object because the Roller is sized from col
			// and row, and BetLine takes check_left and check_right.
			this.random = random;
			init_param ();
			init_check_object ();
		}
		public List<GameCellRecordSym> get_freeze_list() {
			
			return freeze_list;
		}
		protected virtual void init_check_object ()
		{
			
			roller = new Roller (random, col, row);
			payline = new PayLine ();
			betline = new BetLine (payline, check_left, check_right, 1);
			smart_roller = null;
		}
		protected virtual void init_param() {
			currentState = GameState.gsBasic;
			nextState = GameState.gsBasic;
			multiplier = 1;
			row = 3;
			col = 5;

			check_left = true;
			check_right = false;

			left_freespin = 0;
			pos = new int[col];

			freeze_list = new List<GameCellRecordSym> ();
			hold_list = new List<GameCellRecord> ();
		}
		public void readConfig(IConfigmanager cm) {
			roller.readConfig (cm);
			betline.readConfig (cm);
			payline.readConfig (cm);
		}

		/// <summary>
		/// With the base hooks, smart_roller exists only after start, so distribution calls made
		/// earlier are dropped.
		/// </summary>
		public void setDistribute (GameClassWin type, int value, int perform_min_value, int perform_max_value, int min_value,int max_value)
		{
			if (smart_roller != null) {
				smart_roller.setDistribute (type, value, perform_min_value, perform_max_value, min_value,max_value);
			}// end if
		}

		public void setEdgeGameWin (GameClassWin type, int max_win)
		{
			if (smart_roller != null) {
				smart_roller.setEdgeGameClassWin(type,max_win);
			}// end if
		}

		public void performDistribute ()
		{
			if (smart_roller != null) {
				smart_roller.performDistribute ();
			}// end if
		}
		public void clearDistribute ()
		{
			if (smart_roller != null) {
				smart_roller.clearDistribute ();
			}// end if
		}
		public void start ()
		{
			roller.setCurrent (GameState.gsBasic);
			roller.setCurrent (getCurrentState ());

			//----------
			random_turn_not_win ();
			init_smart_roller ();
		}

		protected virtual void init_smart_roller ()
		{
			smart_roller = new RollerDistribute (random, col, row,betline.getBetCfg (), roller.getRollerCfg (), payline.getPayCfg ());
			smart_roller.SetCheckLeftRight(check_left,check_right);
			
		}

		public void SetDebug (DebugManager debug)
		{
			this.debug = debug;
		}

		public void setLeftFreespin (int left_freespin)
		{
			this.left_freespin = left_freespin;
		}

		/// <summary>
		/// Reports remaining free spins only while the current or next state is freespin; otherwise
		/// it reports 0.
		/// </summary>
		public int leftSpin ()
		{
			if (getCurrentState () == GameState.gsFreespin || getNextState () == GameState.gsFreespin) {
				return left_freespin;
			} else {
				return 0;
			}// end if
		}

		public virtual bool is_can_define_payout() {
			return true;
		}

		public virtual bool is_must_pay_spin() {
			return true;
		}

		/// <summary>
		/// Promotes nextState. A freespin turn uses up one spin, or falls back to basic when none
		/// remain. Overlays are cleared unless a scenario line supplied them, and free cells are
		/// reset every turn.
		/// </summary>
		void before_turn ()
		{
			currentState = nextState;
			if (getCurrentState() == GameState.gsFreespin) {
				if (left_freespin<=0) {
					currentState = GameState.gsBasic;
				} else {
					left_freespin --;
				}// end if
			}// end if

			roller.setCurrent (getCurrentState ());
			if (!is_setScenPosition ()) {
				roller.clearOverload();
			}
			roller.clearFreeCell ();

		}

		/// <summary>
		/// Both branches choose the same way: freespin while spins remain, otherwise basic. Winning
		/// cells, frozen cells and held cells are then marked used on the roller.
		/// </summary>
		protected virtual void after_turn_define_state() {

			if (getCurrentState() == GameState.gsFreespin) {
				if (left_freespin>0) {
					nextState = GameState.gsFreespin;
				} else {
					nextState = GameState.gsBasic;
				}// end if
			} else {
				if (left_freespin>0) {
					nextState = GameState.gsFreespin;
				} else {
					nextState = GameState.gsBasic;
				}// end if
			}// end if

			foreach (GameWinRecord item in getListWin()) {
				if (item.cells != null ) {
					foreach (GameWinCellRecord cell in item.cells) {
						if (cell.win) {
							roller.setUseCell (cell.col, cell.row);
						}// end if
					}// end foreach
				}// end if
			}// end foreach

			foreach (GameCellRecordSym item in freeze_list) {
				roller.setUseCell (item.col, item.row);
			}// end foreach

			foreach (GameCellRecord item in hold_list) {
				roller.setUseCell (item.col, item.row);
			}// end foreach
		}

		/// <summary>
		/// Freespin awards add to the remaining count. Multiplier awards are summed (x2 and x3 give
		/// 5) and replace the multiplier only when the sum is positive; otherwise the previous
		/// multiplier stays.
		/// </summary>
		void define_multi_and_freespin() {
			int tmp_multi = 0;

			foreach (GameTotalWinRecord item in getTotalWin()) {
				
				if (item.type == GameTypeWin.wtFreespin) {
					left_freespin += (int) item.value;
				} else if (item.type == GameTypeWin.wtMulti) {
					tmp_multi += (int)item.value;
				}// end if
			}// end if

			if (tmp_multi>0) {
				multiplier = tmp_multi;
			}
		}
		/// <summary>
		/// Runs only in basic state. On success the roller takes the smart roller's positions; on
		/// failure turn falls back to a plain spin.
		/// </summary>
		protected virtual bool do_smart_turn ()
		{
			bool ret = false;
			if (getCurrentState () == GameState.gsBasic && smart_roller != null) {
				set_all_smart_hold ();
				if (smart_roller.turn ()) {
					roller.setPos (smart_roller.getPos ());
					ret = true;
				}// end if
			}// end if
			return ret;
		}

		/// <summary>
		/// Spins up to 50 times until the grid has no betline win. If every try wins, the 50th grid
		/// is kept.
		/// </summary>
		void random_turn_not_win () {
			// завершить игру с нулевым выигрышем
			int max_ntry = 0;
			do {
				roller.turn ();
				roller_win = roller.getRoller ();
				max_ntry ++;
			} while (max_ntry < max_random_turn_for_not_win  && betline.check (roller_win));

		}
		protected virtual void set_all_smart_hold() {
			smart_roller.clearHold ();
		}
		protected virtual void set_all_hold() {
			roller.clearHold();
		}
		/// <summary>
		/// Smart turns are skipped whenever any symbol is frozen.
		/// </summary>
		protected virtual bool is_can_smart_turn() {
			return freeze_list.Count==0;
		}
		public virtual bool turn() {
			before_turn ();
			int [] debug_pos = null;
			int [] overload_sym = null;
			skip_crystal = false;
			if (debug != null) {
				debug_pos = debug.restore_roller_win(out overload_sym);
			}// end if
			// A scenario line has already set positions and overlays, so no spin happens. A debug
			// snapshot restores positions and (col,row,sym) overlays and sets skip_crystal, so
			// crystals are counted from the grid instead of being placed at random.
			if (!is_setScenPosition ()) {
				if (debug_pos == null) {
					bool is_smart_turn = false;
					if (is_can_smart_turn()) {
						is_smart_turn = do_smart_turn ();
					}// end if

					if (!is_smart_turn) {
						set_all_hold ();
						roller.turn ();
					}// end if
				} else {
					roller.setPos (debug_pos);
					roller.clearOverload();
					if (overload_sym!=null) {
						// Reads only complete triples; a trailing partial triple is ignored.
						for (int i = 0; i<(overload_sym.Length - 2); i+=3) {
							roller.addOverload(overload_sym[i],overload_sym[i+1],overload_sym[i + 2]);
						}// end if
					}// end if
					skip_crystal = true;
				}// end if
			}// end if
			// Frozen symbols are overlaid before the grid is read, so scoring sees them.
			add_from_freeze();
			roller_win = roller.getRoller ();
			// Free spins and the multiplier change only when the grid wins.
			if (betline.check (roller_win)) {
				define_multi_and_freespin ();
			}// end if
			perform_for_freeze();
			perform_for_hold();
			after_turn_define_state();

			return true;
		}// end turn

		void add_from_freeze ()
		{
			for (int il = 0; il < freeze_list.Count; il++) {
				roller.addOverload (freeze_list [il].col, freeze_list [il].row, freeze_list [il].sym);
			}// end for
		}// end add_from_freeze

		protected virtual void perform_for_freeze ()
		{
			freeze_list.Clear ();
			
		}

		protected virtual void perform_for_hold ()
		{
			hold_list.Clear ();
		}

		public bool is_freeze (int col, int row)
		{
			for (int il = 0; il < freeze_list.Count; il++) {
				if (freeze_list [il].col == col) {
					if (freeze_list [il].row == row) {
						return true;
					}// end if
				}// end if
			}// end for
			return false;
		}// end is_freeze
		/// <summary>
		/// Returns -1 for a cell that is not frozen; ToFreezeListString relies on this.
		/// </summary>
		public int get_freeze (int col,int row)
		{
			for (int il = 0; il < freeze_list.Count; il++) {
				if (freeze_list [il].col == col) {
					if (freeze_list [il].row == row) {
						return freeze_list[il].sym;
					}// end if
				}// end if
			}// end for
			return -1;
		}// end get_freeze

		public bool is_hold (int col, int row)
		{
			for (int il = 0; il < hold_list.Count; il++) {
				if (hold_list [il].col == col) {
					if (hold_list [il].row == row) {
						return true;
					}// end if
				}// end if
			}// end for
			return false;
		}// end is_hold

		/// <summary>
		/// roller_win is indexed [row][col]. A missing grid or a cell past its bounds gives -1.
		/// </summary>
		public int get_sym(int col,int row)
		{
			if (roller_win!= null && row < roller_win.Length && roller_win[row]!=null && col < roller_win[row].Length) {
				return roller_win[row][col];
			}// end if
			return -1;
		}// end get_sym

		/// <summary>
		/// Counts crystals already on the grid (value 2, the same as crystal_sym) and records them
		/// as one experience win worth value_exp each. For example, 3 crystals at 40 each give 120.
		/// </summary>
		int ExpCrystalFromRoller (long value_exp)
		{
			int num = 0;
			List<GameWinCellRecord> crystal_cells = new List<GameWinCellRecord> ();
			for (int il = 0; il < roller_win.Length; il++) {
				for (int ik = 0; ik < roller_win[il].Length; ik++) {
					if (roller_win[il][ik] == 2) {
						GameWinCellRecord cell = new GameWinCellRecord();
						cell.win = true;
						cell.col = ik;
						cell.row = il;
						crystal_cells.Add(cell);
						num ++;
					}// end if
				}// end for
			}// end for
			if (num > 0) {
				betline.addSomeSym (crystal_sym,GameTypeWin.wtExperience,GameClassWin.cwExpDiamond,value_exp * num,crystal_cells.ToArray());
				betline.bet2total_bet();
			}// end if
			return num;
		}// end ExpCrystalFromRoller
		
		public int addGameBonus (int nBonusGame,int distribute)
		{
			// Triggers with probability distribute/1000, then tries to overlay up to 3 free cells
			// with symbol 22+nBonusGame, stopping early when none are free. The win is recorded
			// only if all 3 were placed; otherwise the method returns 0 and nothing is added to
			// the betline.
			if (random.NextDouble () * max_distribute_precision < distribute) {
				int num = 0;
				List<GameWinCellRecord> cells_bonusgame = new List<GameWinCellRecord> ();
				for (int il = 0; il < num_cell_bonusgame && roller.getFreeCell() > 0; il++) {
					GameWinCellRecord cell = new GameWinCellRecord();
					if (roller.overloadRandomFreeCell(bonusgame_sym + nBonusGame,ref cell)) {
						cell.win = true;
						cells_bonusgame.Add(cell);
					}// end if
				} // end for

				if (cells_bonusgame.Count >= num_cell_bonusgame) {
					num = cells_bonusgame.Count;
					betline.addSomeSym (bonusgame_sym + nBonusGame,GameTypeWin.wtBonusGame,GameClassWin.cwBonus,nBonusGame,cells_bonusgame.ToArray());
					betline.bet2total_bet();
					roller_win = roller.getRoller();
				}// end if
				return num;
			} else {
				return 0;
			}// end if

		}// end addGameBonus
		/// <summary>
		/// Each distribute entry is an independent chance out of 1000 to drop one crystal on a
		/// random free cell, stopping when none are free. For example, {500,200} places at most two
		/// crystals. In turns restored from a debug snapshot, crystals are counted from the grid
		/// instead.
		/// </summary>
		public int addExpCrystal (int[] distribute,long value_exp)
		{
			int num = 0;
			if (!skip_crystal) {
				List<GameWinCellRecord> crystalcells = new List<GameWinCellRecord> ();
				for (int il = 0; il < distribute.Length && roller.getFreeCell() > 0; il++) {
					if (random.NextDouble () * max_distribute_precision < distribute [il]) {
						GameWinCellRecord cell = new GameWinCellRecord();
						if (roller.overloadRandomFreeCell(2,ref cell)) {
							cell.win = true;
							crystalcells.Add(cell);
							num ++;
						}// end if
					}// end if
				} // end for

				if (num > 0) {
					betline.addSomeSym (crystal_sym,GameTypeWin.wtExperience,GameClassWin.cwExpDiamond,value_exp * num,crystalcells.ToArray());
					betline.bet2total_bet();
					// The grid is re-read so getRoller and get_sym include the overlaid crystals.
					roller_win = roller.getRoller();
				}// end if
			} else {
				num = ExpCrystalFromRoller (value_exp);
			}// end if
			
			return num;
		} // end addExpCrystal
		public void setState (GameState currentState, GameState nextState)
		{
			this.currentState = currentState;
			this.nextState = nextState;
		}

		/// <summary>
		/// Resets both states to basic and drops remaining free spins, but leaves the multiplier as
		/// it is.
		/// </summary>
		public void clearState ()
		{
			currentState = nextState = GameState.gsBasic;
			left_freespin = 0;
		}
		public GameState getCurrentState ()
		{
			return currentState;
		}
		public GameState getNextState ()
		{
			return nextState;
		}
		public int [][] getRoller ()
		{
			return roller_win;
		}
		/// <summary>
		/// Copies into the shared pos array, so callers holding an earlier result see it change.
		/// </summary>
		public int [] getPos() {
			int [] r = roller.getPos();
			for (int i =0; i < pos.Length && i < r.Length; i++) {
				pos[i] = r[i];
			}// end for

			return pos;
		}
		public int [][] getFullRoller () {
			return roller.getRollerCfg();
		}

		public int getRow ()
		{
			return row;
		}
		public int getCol ()
		{
			return col;
		}

		public List<GameWinRecord> getListWin ()
		{
			return betline.getBet();
		}
		public List<GameTotalWinRecord> getTotalWin ()
		{
			return betline.getBetTotal();
		}

		public void setCurrentMultipier (int multiplier)
		{
			this.multiplier = multiplier;
		}
		public int getCurrentMultipier ()
		{
			return multiplier;
		}

		/// <summary>
		/// Scans column by column and returns the column where the second scatter appears; scatters
		/// in columns 1 and 3 give 3. It returns -1 when there are fewer than two scatters.
		/// </summary>
		public int getDramaticRoll ()
		{			
			int [][] rollers = getRoller ();
			int n_scatter = 0;
			for (int i =0; i < col; i++) {
				for (int j = 0; j < row; j++) {
					if (rollers [j][i] == scatter_sym) {
						n_scatter++;
						if (n_scatter >= n_scatter_drammatic) {
							return i;
						}// end if
					}// end if
				}// end for
			}
			return -1;
		}// emd getDramaticRoll
		public int [] getOverload() 
		{
			return roller.getOverload();
		}

		public virtual bool is_must_addwin() {
			return true;
		}

		/// <summary>
		/// Any non-null line, even an empty one, marks turns as scenario-driven; setScenPosition
		/// parses only a non-empty one.
		/// </summary>
		public bool is_setScenPosition() {
			return currentScenPositionLine != null;
		}
		public void setScenPosition(string value) {
			currentScenPositionLine = value;
			if (value != null && value.Length > 0) {
				parseAndSetScenPosition (value);
			}// end if
		}
		/// <summary>
		/// Field 1 holds reel positions and field 2 the overlay list. Field 0 and any fields after
		/// 2 are ignored.
		/// </summary>
		protected void parseAndSetScenPosition(string value) {
			string [] list_val = value.Split (new char[]{'|'});
			roller.clearFreeCell ();
			if (list_val.Length > 1) {
				roller.setPos(Util.a_intval3 (list_val [1]));
			}// end if
			if (list_val.Length > 2) {
				roller.clearOverload();
				roller.setOverload (Util.a_intval3 (list_val [2],-1));
			}// end if
		}
		
		/// <summary>
		/// syms is read row by row, col entries per row, and any positive entry holds that cell. A
		/// short array stops early, and entries beyond row*col are ignored.
		/// </summary>
		protected void setHoldList(int [] syms) {
			hold_list.Clear ();
			
			if (syms != null) {
				for (int i =0,k = 0; i < row && k < syms.Length; i++) {
					for (int j = 0; j < col && k <  syms.Length; j++,k++) {
						if (syms[k] > 0) {
							GameCellRecord record = new GameCellRecord ();
							record.col = j;
							record.row = i;
							hold_list.Add(record);
						}// end if
					}// end for
				} // end for
			} // end if
			
		}

		/// <summary>
		/// Uses the same row-major layout, but any non-negative value is a symbol to freeze, so -1
		/// marks an empty cell.
		/// </summary>
		protected void setFreezeList(int [] syms) {
			freeze_list.Clear ();
			if (syms != null) {
				for (int i =0,k = 0; i < row && k < syms.Length; i++) {
					for (int j = 0; j < col && k <  syms.Length; j++,k++) {
						if (syms[k] >= 0) {
							GameCellRecordSym record = new GameCellRecordSym ();
							record.col = j;
							record.row = i;
							record.sym = syms[k];
							freeze_list.Add(record);
						}// end if
					}// end for
				} // end for
			} // end if
		}

		public void logScenPosition() {
			
			// Writes a '|'-separated line: tag, time, reel positions, overlays, then the hold and
			// freeze grids.
			Logger.LogFormat("{0}|{1}|{2}|{3}|{4}|{5}",
			                 tagLogScenPosition,
			                 System.DateTime.Now.ToLongTimeString(),
			                 roller.ToListString(),
			                 roller.ToOverloadListString(),
			                 ToHoldListString(),
							 ToFreezeListString());

		}

		/// <summary>
		/// Produces one row-major entry per cell: "1" if the cell is held, empty otherwise. A 5x3
		/// grid always gives 15 comma-separated fields.
		/// </summary>
		public string ToHoldListString() {
			string[] list = new string[row * col];
			for (int i=0,k=0;i<row;i++) {
				for (int j=0;j<col;j++,k++) {
					list[k] = is_hold(j,i) ? "1" : string.Empty;
				}// end for
			}// end for
			return string.Join(",",list);
		}

		/// <summary>
		/// Produces one row-major entry per cell: the frozen symbol, or empty when the cell is not
		/// frozen.
		/// </summary>
		public string ToFreezeListString() {
			string[] list = new string[row * col];
			for (int i=0,k=0;i<row;i++) {
				for (int j=0;j<col;j++,k++) {
					int sym = get_freeze(j,i);
					list[k] = sym != -1 ? sym.ToString() : string.Empty;
				}// end for
			}// end for
			return string.Join(",",list);
		}

		/// <summary>
		/// Checks every cell through get_sym, so a missing grid reports false.
		/// </summary>
		public bool is_wild_sym() {
			for (int i =0; i < col; i++) {
				for (int j = 0; j < row; j++) {
					if (get_sym(i,j) == wild_sym) return true;
				}// end for
			}// end for
			return false;
		}
	}// end GameLogicClassic class
}// end namespace
