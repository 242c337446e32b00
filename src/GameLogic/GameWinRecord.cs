/*
 * Plain data record for one win: ids, win type, class and line side, a value with current value
 * and level fields, and the cells involved.
 */
using UnityEngine;

namespace GameLogic {
    public class GameWinRecord {
        public int id;
        public int betline_id;
        public GameTypeWin type;
        public long value;
        public long currentValue;
        public int currentLevel;
        public double currentPartLevel;
        public GameWinCellRecord[] cells;
        public GameClassWin classWin;
        public GameWinSideLine lineSide;
    }
}
