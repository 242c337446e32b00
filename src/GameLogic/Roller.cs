/*
 * Simulates a set of reels. readConfig loads a basic and a free-spin strip set, setCurrent picks
 * one by game state and sizes the per-reel position and hold arrays, and turn moves each unheld
 * reel to a random stop or to positions restored by the debug manager. getRoller then builds the
 * visible row-by-column grid from the strips, with cells set in the overload grid replacing the
 * reel symbol. addOverload also marks the cell used, so clearFreeCell must run first;
 * overloadRandomFreeCell places a symbol on a random unused cell.
 */
using UnityEngine;

namespace GameLogic {
    public class Roller {
        protected System.Random random;
        protected DebugManager debug = null;
        protected int[][] roller;
        protected bool[] hold;
        protected int[] pos;

        protected int[][] basic_roller;
        protected int[][] freespin_roller;

        protected int row;
        protected int col;

        /// <summary>
        /// Row-by-column grid of forced symbols, -1 meaning none; count_overload counts the cells
        /// that are not -1.
        /// </summary>
        protected int[,] overload;
        protected int count_overload;

        /// <summary>
        /// Output buffer for getRoller, indexed [row][col].
        /// </summary>
        protected int[][] roller_win;


        protected int free_cell;
        /// <summary>
        /// Row-major used-cell flags at index row * col + column; null until clearFreeCell runs.
        /// </summary>
        protected bool[] use_cell;

        public Roller(System.Random random, int col, int row)
        {
            this.random = random;
            this.col = col;
            this.row = row;
            this.count_overload = 0;
            this.overload = new int[row, col];
            // Set to 1 so that clearOverload, which skips its work when the count is zero, fills
            // the new grid with -1; otherwise the default 0 in each cell would be taken as an
            // overloaded symbol 0 by getRoller.
            this.count_overload = 1;
            this.clearOverload();
            roller_win = new int[row][];
            for (int irow = 0; irow < row; irow++) {
                roller_win[irow] = new int[col];
            }
        }

        public void SetDebug(DebugManager debug) {
            this.debug = debug;
        }

        public void setCurrent(GameState gameState)
        {
	        if (gameState == GameState.gsFreespin) {
                roller = freespin_roller;
	        } else {
                roller = basic_roller;
	        }
	        if (roller != null) {
                // Arrays are reallocated only when too short, so switching between strip sets
                // keeps existing positions and holds; hold stays null until a non-null strip set
                // is selected.
                if (pos == null || pos.Length < roller.Length) {
                    pos = new int[roller.Length];
                    hold = new bool[roller.Length];
	            }
	        }
        }

        public void reset()
        {
            if (pos != null && roller != null) {
                for (int col = 0; col < roller.Length; col++) {
                    pos[col] = 0;
                }
            }
        }

        public int[] getPos()
        {
            return pos;
        }

        public void setPos(int[] npos) {
            // Copies only the overlapping prefix; extra entries on either side are ignored.
            for (int i = 0; i < pos.Length && i < npos.Length; i++) {
                pos[i] = npos[i];
	        }
        }

        public void clearHold()
        {
            for (int col = 0; col < hold.Length; col++) {
                hold[col] = false;
	        }
        }

        public bool getHold(int i)
        {
            return hold[i];
        }

        public void setHold(int i, bool state)
        {
	        hold[i] = state;
        }

        public void turn()
        {
            int[] dbg;
            if (pos != null && roller != null) {
                bool is_dbg = false;
                if (debug != null) {
                    dbg = debug.a_restore("roller");
                    // A restored array needs at least two entries to take effect; it then sets
                    // every reel, held ones included, and reels beyond its length get position 0.
                    if (dbg != null && dbg.Length > 1)
                    {
                        is_dbg = true;
                        for (int col = 0; col < roller.Length; col++)
                        {
                            if (col < dbg.Length) {
                                pos[col] = dbg[col];
			                } else {
                                pos[col] = 0;
			                }
                        }
                    }
                }
                if (!is_dbg)
                {
                    for (int col = 0; col < roller.Length; col++)
                    {
                        if (!getHold(col)) {
                            // Gives a stop in 0..length-1: on a 10-symbol strip, 0.42 gives
                            // Round(4.2) = 4, and a value rounded up to 10 wraps to 0 through the
                            // modulo.
                            pos[col] = (int)System.Math.Round(random.NextDouble() * roller[col].Length) % roller[col].Length;
			            }
                    }
                }
	        }
        }

        public
        void readConfig(IConfigmanager cm)
        {
            this.basic_roller = GameLogic.Util.a_intval(cm.getValues("roller"));
            this.freespin_roller = GameLogic.Util.a_intval(cm.getValues("freespin_roller"));
        }

        public
        void clearOverload()
        {
            // Skips the sweep when no overload is set, since every cell is already -1.
            if (this.count_overload > 0) {
	            for (int row = 0; row < this.row; row++) {
		            for (int col = 0; col < this.col; col++) {
			            this.overload[row, col] = -1;
                    }
                }
                this.count_overload = 0;
	        }
        }

        public
        int[] getOverload()
        {
	        int idx = 0;
	        // Triples of column, row and symbol, taken column by column; one overload at column 2,
	        // row 1 with symbol 7 gives [2,1,7].
	        int[] ret = new int[this.count_overload * 3];
            for (int col = 0; col < roller.Length && col < this.col; col++) {
		        for (int row = 0; row < this.row; row++) {
			        if (this.overload[row, col] != -1) {
                        ret[idx++] = col;
                        ret[idx++] = row;
                        ret[idx++] = this.overload[row, col];
			        }
		        }
	        }
            return ret;
        }

        public
        void addOverload(int col, int row, int sym)
        {
	        // The count grows only for a cell that was empty, so replacing a symbol keeps
	        // count_overload equal to the number of set cells.
	        if (this.overload[row, col] == -1) {
		        this.count_overload++;
	        }
	        this.overload[row, col] = sym;
            // Needs use_cell from clearFreeCell, otherwise this throws.
            this.setUseCell(col, row);
        }

        public
        void setOverload(int[] syms)
        {
            if (syms != null)
            {
                // syms is read row-major: with 5 columns, index 7 is row 1, column 2; negative
                // entries leave that cell as it was.
                for (int row = 0, i = 0; row < this.row && i < syms.Length; row++)
                {
                    for (int col = 0; col < this.col && i < syms.Length; col++, i++)
                    {
                        if (syms[i] >= 0)
                        {
                            this.addOverload(col, row, syms[i]);
                        }
                    }
                }
            }
        }

        public
        virtual int[][] getRoller()
        {
            for (int col = 0; col < roller.Length && col < this.col; col++) {
                for (int row = 0; row < this.row; row++) {
                    if ((col >= this.col) || (this.overload[row, col] == -1)) {
                        // Row r shows the symbol r places after the reel's stop, wrapping around
                        // the strip: stop 8 on a 10-symbol strip gives indices 8, 9 and 0 for
                        // three rows.
                        roller_win[row][col] = roller[col][(pos[col] + row) % roller[col].Length];
                    } else {
                        roller_win[row][col] = this.overload[row, col];
                    }
                }
            }
            // The same array comes back on every call and is overwritten by the next one.
            return roller_win;
        }

        public
        int[][]
        getRollerCfg()
        {
            return this.roller;
        }


        public
        void clearFreeCell()
        {
            // Marks every cell free; overloads already in the grid are not marked used again.
            this.free_cell = this.row * this.col;
            this.use_cell = new bool[this.row * this.col];
        }

        public
        void setUseCell(int col, int row)
        {
            if (!this.use_cell[row * this.col + col]) {
	            this.use_cell[row * this.col + col] = true;
                this.free_cell--;
	        }
        }

        public
        int getFreeCell()
        {
            return this.free_cell;
        }

        public
        bool overloadRandomFreeCell(int sym, ref GameWinCellRecord cell)
        {
            if (this.free_cell > 0) {
                // n selects the nth free cell in row-major order; with 3 free cells it is 0, 1 or
                // 2, because a value rounded to 3 wraps to 0.
                int n = (int)System.Math.Round(this.random.NextDouble() * this.free_cell) % this.free_cell;
                for (int row = 0; row < this.row; row++) {
		            for (int col = 0; col < this.col; col++) {
                        if (!this.use_cell[row * this.col + col]) {
                            if (n == 0) {
                                cell.col = col;
                                cell.row = row;
                                // setUseCell ignores a cell already used, so the second call
                                // inside addOverload does not decrement free_cell again.
                                this.setUseCell(col, row);
                                this.addOverload(col, row, sym);
                                return true;
                            }
                            n--;
                        }
			        }
		        }
	        }
	        // With no free cell, cell is left unchanged.
	        return false;

        }

        public
        string ToOverloadListString()
        {

            string[] combined = new string[this.row*this.col];
            for (int row = 0, i = 0; row < this.row; row++)
            {
                for (int col = 0; col < this.col; col++,i++)
                {
                    // Row-major, with empty text for cells without an overload: a 2x2 grid with
                    // only row 0, column 1 set to 7 gives ",7,,".
                    combined[i] = this.overload[row,col] != -1 ? this.overload[row, col].ToString() : string.Empty;
                }
            }

            return string.Join(",", combined);
        }

        public
        string ToListString()
        {

            // Reel positions joined by commas, e.g. "3,0,12".
            return string.Join(",",Util.a_stringval(this.getPos()));
        }

    }
}
