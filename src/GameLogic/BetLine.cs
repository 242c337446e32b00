/*
 * Scores one spin grid for line wins and count-based wins. check clears the detailed list and runs
 * check_betline over every configured payline. It then tallies each symbol with calcCountSym, lets
 * check_not_betline price those tallies, and folds everything into per-type totals. The grid is
 * indexed roll[row][column], and each payline holds one row index per column; the injected PayLine
 * decides what pays, while this class finds runs and positions and records what PayLine approves.
 * readConfig must load the paylines before the first check.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameLogic
{

    public class BetLine
    {

        private PayLine pay;

        /// <summary>
        /// When set, paylines are scanned from the first column; check_right enables the scan from
        /// the last column, and equal runs from both sides are scored from the left.
        /// </summary>
        private bool check_left;

        private bool check_right;

        /// <summary>
        /// Symbol that matches anything in a run; a run made only of this symbol keeps the wild
        /// itself as its symbol.
        /// </summary>
        private int wild_sym;

        /// <summary>
        /// One payline per row, each entry being the row index to read in that column; loaded by
        /// readConfig.
        /// </summary>
        private int[][] betCfg;

        /// <summary>
        /// Detailed win records of the latest check; getBet returns this same list instance, which
        /// is cleared at the start of each check.
        /// </summary>
        private List<GameWinRecord> bet;

        /// <summary>
        /// Per-type sums rebuilt from bet by bet2total_bet.
        /// </summary>
        private List<GameTotalWinRecord> total_bet;

        /// <summary>
        /// Symbol id to occurrence count over the whole grid, rebuilt by calcCountSym and read by
        /// check_not_betline.
        /// </summary>
        private Hashtable syms;

        public BetLine(PayLine pay, bool check_left, bool check_right, int wild_sym)
        {
            this.pay = pay;
            this.check_left = check_left;
            this.check_right = check_right;
            this.wild_sym = wild_sym;
            bet = new List<GameWinRecord>();
            total_bet = new List<GameTotalWinRecord>();
            syms = new Hashtable();
        }

        public List<GameWinRecord> getBet()
        {
            return bet;
        }

        public List<GameTotalWinRecord> getBetTotal()
        {
            return total_bet;
        }

        public int[][] getBetCfg()
        {
            return betCfg;
        }

        public void readConfig(IConfigmanager cm)
        {
            betCfg = Util.a_intval(cm.getValues("bet"));
        }

        /// <summary>
        /// Order matters: check_not_betline iterates syms, so calcCountSym must run before it, and
        /// bet2total_bet must run last so the totals include both kinds of win. Returns true when
        /// any detailed record was produced.
        /// </summary>
        public bool check(int[][] roll)
        {
            bet.Clear();
            check_betline(roll);
            calcCountSym(roll);
            check_not_betline(roll);
            bet2total_bet();
            return bet.Count > 0;
        }

        /// <summary>
        /// Appends to the detailed list only; total_bet includes this record only after
        /// bet2total_bet runs again.
        /// </summary>
        public void addSomeSym(int sym, GameTypeWin type, GameClassWin classWin, long value, GameWinCellRecord[] cells)
        {
            GameWinRecord record = new GameWinRecord();
            record.type = type;
            record.value = value;
            record.cells = cells;
            record.classWin = classWin;
            bet.Add(record);
        }

        public void bet2total_bet()
        {
            total_bet.Clear();
            // Sums values per win type, e.g. two records of the same type worth 10 and 15 become
            // one total of 25. Totals follow Hashtable enumeration order, not the order of bet.
            Hashtable htype2value = new Hashtable();
            foreach (GameWinRecord record in bet)
            {
                if (htype2value.Contains(record.type))
                    htype2value[record.type] = (long)htype2value[record.type] + record.value;
                else
                    htype2value[record.type] = record.value;
            }
            foreach (DictionaryEntry d in htype2value)
            {
                GameTotalWinRecord tmp = new GameTotalWinRecord();
                tmp.type = (GameTypeWin)(int)d.Key;
                tmp.value = (long)d.Value;
                // Only free-spin totals keep a class; every other total, including full-line wins,
                // is reported as cwNone.
                tmp.classWin = tmp.type == GameTypeWin.wtFreespin ? GameClassWin.cwFreeSpin : GameClassWin.cwNone;
                total_bet.Add(tmp);
            }
        }

        private void check_betline(int[][] roll)
        {
            GamePayRecord oneWin = new GamePayRecord();
            // For each payline, take the longer of the left and right runs; the right run is used
            // only when strictly longer.
            for (int i = 0; i < betCfg.Length; i++)
            {
                bool is_left = true;
                int own_left = 0;
                int own_right = 0;
                int own_max = 0;
                int sym = 0;
                int sym_left = 0;
                int sym_right = 0;
                bool is5OfKind = false;
                bool is5OfKind_right = false;
                bool is5OfKind_left = false;

                if (check_left)
                {
                    own_left = check_line(roll, betCfg[i], out sym_left, true, out is5OfKind_left);
                }
                if (check_right)
                {
                    own_right = check_line(roll, betCfg[i], out sym_right, false, out is5OfKind_right);
                }
                if (own_right > own_left)
                {
                    is_left = false;
                    own_max = own_right;
                    // From here on, sym_left and is5OfKind_left hold the chosen side's values,
                    // whichever side was picked.
                    sym_left = sym_right;
                    is5OfKind_left = is5OfKind_right;
                }
                else if (own_left > 0)
                {
                    own_max = own_left;
                }
                // PayLine decides whether this symbol and run length pay; oneWin is passed by ref
                // and reused across paylines.
                if (own_max > 0 && pay.check(sym_left, own_max, GameTypeWin.wtBetline, ref oneWin))
                {
                    GameWinRecord record = new GameWinRecord();
                    record.id = oneWin.id;
                    // betline_id is the payline's index in betCfg.
                    record.betline_id = i;
                    record.type = oneWin.type;
                    record.value = oneWin.value;
                    record.cells = getSymList(roll, betCfg[i], own_max, is_left);
                    // A run covering the whole payline is classed as five-of-a-kind.
                    record.classWin = is5OfKind_left ? GameClassWin.cw5OfKind : GameClassWin.cwNone;
                    record.lineSide = is_left ? GameWinSideLine.slLeft : GameWinSideLine.slRight;
                    bet.Add(record);
                }
            }
        }

        /// <summary>
        /// Counts the run of matching symbols along a payline from one end, stopping at the first
        /// mismatch. sym starts as the wild, so the first non-wild cell fixes the symbol to match,
        /// and wilds extend the run either way. Example with wild W and cells W,3,W,3,2 scanned
        /// from the left: count 4, sym 3, is5OfKind false. is5OfKind is true whenever the run
        /// covers the whole line, whatever its length.
        /// </summary>
        private int check_line(int[][] roll, int[] line, out int sym, bool is_left, out bool is5OfKind)
        {
            int count = 0;
            sym = wild_sym;

            for (int i = 0; i < line.Length; i++)
            {
                // Right-hand scans walk the columns from last to first; index is always the
                // column, and line[index] picks the row in it.
                int index = is_left ? i : line.Length - i - 1;
                int one = roll[line[index]][index];

                if (sym == wild_sym || one == wild_sym || one == sym)
                {
                    if (one != wild_sym)
                        sym = one;
                    count++;
                }
                else
                    break;
            }
            is5OfKind = line.Length == count;
            return count;
        }

        /// <summary>
        /// Each distinct symbol is priced twice: once for its exact count, and once with count 0,
        /// where the returned value is multiplied by the count. For example, a value of 10 for a
        /// symbol seen 3 times yields 30. Both kinds of record mark every occurrence of the symbol
        /// as winning cells.
        /// </summary>
        private void check_not_betline(int[][] roll)
        {
            // Filled by PayLine on each call and reused across symbols.
            List<GamePayRecord> wins = null;

            foreach (DictionaryEntry d in syms)
            {
                int sym = (int)d.Key;
                int num = (int)d.Value;

                if (pay.check_not_betline(sym, num, ref wins))
                {
                    foreach (GamePayRecord oneWin in wins)
                    {
                        GameWinRecord record = new GameWinRecord();
                        record.id = oneWin.id;
                        record.type = oneWin.type;
                        record.value = oneWin.value;
                        record.cells = getSymList(roll, sym, num);
                        record.classWin = oneWin.type == GameTypeWin.wtFreespin ? GameClassWin.cwFreeSpin :
                            oneWin.type == GameTypeWin.wtAdvertise ? GameClassWin.cwAdvertise :
                                GameClassWin.cwNone;
                        bet.Add(record);
                    }
                }

                if (pay.check_not_betline(sym, 0, ref wins))
                {
                    foreach (GamePayRecord oneWin in wins)
                    {
                        GameWinRecord record = new GameWinRecord();
                        record.id = oneWin.id;
                        record.type = oneWin.type;
                        record.value = oneWin.value * num;
                        record.cells = getSymList(roll, sym, num);
                        record.classWin = oneWin.type == GameTypeWin.wtFreespin ? GameClassWin.cwFreeSpin :
                            oneWin.type == GameTypeWin.wtAdvertise ? GameClassWin.cwAdvertise :
                                GameClassWin.cwNone;
                        bet.Add(record);
                    }
                }
            }
        }

        /// <summary>
        /// Produces one cell per column at the payline's row and marks the run's columns as
        /// winning: the first num columns for a left run, the last num for a right one. Example:
        /// with 5 columns and num 3, a right run marks columns 2, 3 and 4.
        /// </summary>
        private GameWinCellRecord[] getSymList(int[][] roll, int[] line, int num, bool is_left)
        {
            GameWinCellRecord[] list = new GameWinCellRecord[line.Length];
            for (int i = 0; i < line.Length; i++)
            {
                list[i].col = i;
                list[i].row = line[i];
                list[i].win = is_left ? i < num : i >= line.Length - num;
            }
            return list;
        }

        /// <summary>
        /// Collects up to num grid positions holding sym, scanning row by row. Since num comes from
        /// calcCountSym, it equals the symbol's occurrences, so every occurrence is listed. Here
        /// row is the first grid index and col the second.
        /// </summary>
        private GameWinCellRecord[] getSymList(int[][] roll, int sym, int num)
        {
            GameWinCellRecord[] list = new GameWinCellRecord[num];
            for (int i = 0, j = 0; i < roll.Length && j < list.Length; i++)
            {
                for (int k = 0; k < roll[i].Length && j < list.Length; k++)
                {
                    if (roll[i][k] == sym)
                    {
                        list[j].row = i;
                        list[j].col = k;
                        list[j].win = true;
                        j++;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Counts every grid cell, so a symbol's tally includes cells already used by line wins.
        /// </summary>
        private void calcCountSym(int[][] roll)
        {
            syms.Clear();
            for (int i = 0; i < roll.Length; i++)
                for (int j = 0; j < roll[i].Length; j++)
                {
                    if (syms.Contains(roll[i][j]))
                        syms[roll[i][j]] = (int)syms[roll[i][j]] + 1;
                    else
                        syms[roll[i][j]] = 1;
                }
        }

    }

}
