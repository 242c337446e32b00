/*
 * The smart roller: gives a spin a wanted class of win. setDistribute fills a table of classes with
 * their weights out of max_distribute_precision and two payout bounds: the perform bounds are the
 * payout a spin of that class aims at, min_value and max_value the payout it may settle for.
 * setEdgeGameClassWin caps the payout of a class. performDistribute puts the table in force.
 * turn draws a class by weight (what the weights leave free is no class) and looks, within
 * max_try tries, for reel positions whose payout, counted by the game's own BetLine and PayLine,
 * lies in the class's bounds and under its edge.
 */
using System;
using System.Collections.Generic;

namespace GameLogic
{
	public class RollerDistributeClassic
	{
		protected const int max_distribute_precision = 1000;
		protected const int max_try = 200;
		protected const int wild_sym = 1;

		protected Random random;
		protected int col;
		protected int row;
		protected int [][] roller_cfg;
		protected PayLine payline;
		protected CfgTables tables;
		protected BetLine betline;

		protected int [] pos;
		protected bool [] hold;
		protected int [][] roller_win;

		protected List<GameClassWinAndValue> distribute;
		protected List<GameClassWinAndValue> performed;
		protected List<EdgeGameClassWin> edges;

		public RollerDistributeClassic (Random random, int col, int row, int[][] betline_cfg, int[][] roller_cfg, List<GamePayRecord> payline_cfg)
		{
			this.random = random;
			this.col = col;
			this.row = row;
			this.roller_cfg = roller_cfg;
			payline = new PayLine ();
			tables = new CfgTables ();
			tables.Add ("pay", payline_cfg, pay_row);
			tables.Add ("bet", betline_cfg, line => Util.a_stringval (line));
			payline.readConfig (tables);
			pos = new int[col];
			hold = new bool[col];
			roller_win = new int[row][];
			for (int i = 0; i < row; i++) {
				roller_win[i] = new int[col];
			}// end for
			distribute = new List<GameClassWinAndValue> ();
			performed = new List<GameClassWinAndValue> ();
			edges = new List<EdgeGameClassWin> ();
			SetCheckLeftRight (true, false);
		}

		public void SetCheckLeftRight (bool check_left, bool check_right)
		{
			betline = new BetLine (payline, check_left, check_right, wild_sym);
			betline.readConfig (tables);
		}

		public void setDistribute (GameClassWin type, int value, int perform_min_value, int perform_max_value, int min_value, int max_value)
		{
			GameClassWinAndValue item = new GameClassWinAndValue ();
			item.type = type;
			item.value = value;
			item.perform_min_value = perform_min_value;
			item.perform_max_value = perform_max_value;
			item.min_value = min_value;
			item.max_value = max_value;
			distribute.Add (item);
		}

		public void setEdgeGameClassWin (GameClassWin type, int max_win)
		{
			EdgeGameClassWin edge = new EdgeGameClassWin ();
			edge.maxClassWin = type;
			edge.min_payout = max_win;
			edges.RemoveAll (e => e.maxClassWin == type);
			edges.Add (edge);
		}

		public void performDistribute ()
		{
			performed = new List<GameClassWinAndValue> (distribute);
		}

		public void clearDistribute ()
		{
			distribute.Clear ();
			edges.Clear ();
		}

		public void clearHold ()
		{
			for (int i = 0; i < hold.Length; i++) {
				hold[i] = false;
			}// end for
		}

		public bool turn ()
		{
			GameClassWinAndValue item;
			if (roller_cfg == null || !draw_class (out item)) {
				return false;
			}// end if
			double edge = getEdge (item.type);
			int [] fallback = null;
			for (int ntry = 0; ntry < max_try; ntry++) {
				random_pos ();
				long payout = getPayout ();
				if (payout > edge) {
					continue;
				}// end if
				if (payout >= item.perform_min_value && payout <= item.perform_max_value) {
					return true;
				}// end if
				if (fallback == null && payout >= item.min_value && payout <= item.max_value) {
					fallback = (int []) pos.Clone ();
				}// end if
			}// end for
			if (fallback != null) {
				Array.Copy (fallback, pos, pos.Length);
				return true;
			}// end if
			return false;
		}

		public int [] getPos ()
		{
			return pos;
		}

		bool draw_class (out GameClassWinAndValue item)
		{
			int r = random.Next (max_distribute_precision);
			foreach (GameClassWinAndValue one in performed) {
				if (r < one.value) {
					item = one;
					return true;
				}// end if
				r -= one.value;
			}// end foreach
			item = new GameClassWinAndValue ();
			return false;
		}

		double getEdge (GameClassWin type)
		{
			foreach (EdgeGameClassWin edge in edges) {
				if (edge.maxClassWin == type) {
					return edge.min_payout;
				}// end if
			}// end foreach
			return double.MaxValue;
		}

		void random_pos ()
		{
			for (int c = 0; c < col && c < roller_cfg.Length; c++) {
				if (!hold[c]) {
					pos[c] = random.Next (roller_cfg[c].Length);
				}// end if
			}// end for
		}

		long getPayout ()
		{
			for (int c = 0; c < col && c < roller_cfg.Length; c++) {
				for (int r = 0; r < row; r++) {
					roller_win[r][c] = roller_cfg[c][(pos[c] + r) % roller_cfg[c].Length];
				}// end for
			}// end for
			long payout = 0;
			betline.check (roller_win);
			foreach (GameWinRecord win in betline.getBet ()) {
				if (win.type == GameTypeWin.wtBetline) {
					payout += win.value;
				}// end if
			}// end foreach
			return payout;
		}

		static string [] pay_row (GamePayRecord pay)
		{
			string type = pay.type == GameTypeWin.wtFreespin ? "freespin" :
				pay.type == GameTypeWin.wtAdvertise ? "advertise" :
				pay.type == GameTypeWin.wtMulti ? "multi" :
				pay.type == GameTypeWin.wtExperience ? "exp" : "betline";
			return new string[] { pay.sym.ToString (), pay.num.ToString (), type, pay.value.ToString () };
		}

		/// <summary>
		/// The tables the roller was handed, as the rows PayLine and BetLine read from a config.
		/// </summary>
		protected class CfgTables : IConfigmanager
		{
			readonly Dictionary<string, string[][]> tables = new Dictionary<string, string[][]> ();

			public void Add<T> (string name, IEnumerable<T> rows, Func<T, string[]> toRow)
			{
				List<string[]> list = new List<string[]> ();
				if (rows != null) {
					foreach (T one in rows) {
						list.Add (toRow (one));
					}// end foreach
				}// end if
				tables[name] = list.ToArray ();
			}

			public string[][] getValues (string name)
			{
				return tables[name];
			}

			public string getValue (string name)
			{
				return null;
			}

			public string getValue (string name, string defValue)
			{
				return defValue;
			}
		}
	}
}
