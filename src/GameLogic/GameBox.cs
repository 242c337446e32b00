/*
 * Runs a box-picking minigame. startgame draws every box's prize in advance from a configured
 * probability table, and each turn reveals the next box and credits its value to the coin balance.
 * Prizes, probabilities and the box count come from the exp ini config, scaled to the bet level at
 * construction. The constructor must read the config before startgame, since startgame sizes the
 * boxes from max_box and draws through distribute. Level, experience and state queries return
 * fixed values.
 */
using System;

namespace GameLogic
{
    public class GameBox : IGameAsyncManager
    {
        /// <summary>
        /// Probabilities are stored as integer parts per 1000.
        /// </summary>
        private const int max_distribute_precision = 1000;
        private const int max_box_default = 12;

        private long coins;  //накопленые монеты

        /// <summary>
        /// Weight of each prize index, e.g. a configured 0.25 becomes 250; is_win walks the weights
        /// in order.
        /// </summary>
        private int[] distribute;

        /// <summary>
        /// Prize per index, already scaled by betlevel.
        /// </summary>
        private long[] win_value;

        private long currentwin;

        private long currentloss;

        private Random random;

        private long betlevel;

        private int max_box;

        /// <summary>
        /// Index of the next box to reveal; it keeps growing past the last box.
        /// </summary>
        private int currentturn;

        private GameTotalWinRecord[] wins;

        private GameClassWin current_type;

        /// <summary>
        /// Largest prize drawn in the current game, used to scale getCurrentWin2MaxWin.
        /// </summary>
        private long max_win;

        public GameBox(IIOService iioService, int betlevel)
        {
            IConfigmanager cm = new Configmanager_ini(iioService, "exp");
            this.betlevel = betlevel;
            readConfig(cm);
            setCoins(0);
            random = new Random();
            startgame();
        }

        public void startgame()
        {
            max_win = 0;
            currentturn = 0;
            wins = new GameTotalWinRecord[max_box];
            for (int i = 0; i < wins.Length; i++)
            {
                is_win(out wins[i].value, out wins[i].classWin);
                max_win = Math.Max(wins[i].value, max_win);
            }
        }

        private void readConfig(IConfigmanager config)
        {
            //config box

            string box = config.getValue("gamebox");
            if (box != null)
            {
                string[] tmp = box.Split(',');
                win_value = new long[tmp.Length];
                for (int i = 0; i < win_value.Length; i++)
                {
                    bool isBL;
                    int n;
                    Util.parseConfigWithBetLevel(tmp[i], out isBL, out n);
                    win_value[i] = Util.value_with_betlevel(isBL, n, betlevel);
                }
            }
            double[] tmp2 = Util.a_floatval3(config.getValue("gamebox_dist"));
            if (tmp2 != null)
            {
                distribute = new int[tmp2.Length];
                for (int i = 0; i < distribute.Length; i++)
                {
                    distribute[i] = (int)Math.Round(tmp2[i] * max_distribute_precision);
                }
            }
            // A count that parses to zero falls back to max_box_default, i.e. 12 boxes.
            max_box = Util.intval(config.getValue("gamebox_num"));
            if (max_box == 0)
                max_box = max_box_default;
        }

        public void turn()
        {
            current_type = GameClassWin.cwNoWin;
            currentwin = 0;
            currentloss = 0;

            // Turns past the last box pay nothing and report cwNoWin, while the turn counter still
            // advances.
            if (currentturn >= 0 && currentturn < wins.Length)
            {
                currentwin = wins[currentturn].value;
                current_type = wins[currentturn].classWin;
            }
            currentturn++;

            addCoins(currentwin - currentloss);
        }

        public GameClassWin getClassWin()
        {
            return current_type;
        }

        /// <summary>
        /// Draws a number from 0 to 1000 and subtracts the weights in order until it falls below
        /// one. That index is both the prize index and, cast, the win class. Example: weights 500,
        /// 300, 200 and a draw of 650 give 650 - 500 = 150 &lt; 300, so index 1. A draw beyond the
        /// sum of the weights, or an index with no prize, gives 0 and cwNoWin.
        /// </summary>
        private bool is_win(out long currentwin, out GameClassWin current_type)
        {
            currentwin = 0;
            current_type = GameClassWin.cwNoWin;
            int ret = (int)Math.Round(random.NextDouble() * max_distribute_precision);
            for (int i = 0; i < distribute.Length; i++)
            {
                if (ret < distribute[i])
                {
                    if (i >= 0 && i < win_value.Length)
                    {
                        current_type = (GameClassWin)i;
                        currentwin = win_value[i];
                        return true;
                    }
                    return false;
                }
                ret -= distribute[i];
            }
            return false;
        }

        public int getMaxTurn()
        {
            return wins.Length;
        }

        public long getCurrentWin()
        {
            return currentwin;
        }

        /// <summary>
        /// Example: a current win of 50 with max_win 200 gives 0.25; the result is 0 when no box
        /// holds a prize.
        /// </summary>
        public double getCurrentWin2MaxWin()
        {
            if (max_win > 0)
                return (double)getCurrentWin() / max_win;
            return 0;
        }

        public long getCurrentLoss()
        {
            return currentloss;
        }

        public long addCoins(long coins)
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
            return coins;
        }

        public GameState getCurrentState()
        {
            return GameState.gsBasic;
        }

        public int getCurrentLevel()
        {
            return 0;
        }

        public double getCurrentPartLevel()
        {
            return 0;
        }

        public int getLevelAndPart(long exp, out double partLevel)
        {
            partLevel = 0;
            return 0;
        }

        public bool is_move_to_next_level()
        {
            return getCurrentWin() > 0;
        }

        public long getExp()
        {
            return 0;
        }

        public long getCurrentExpDiamond(int index_diamond)
        {
            return 0;
        }

        public long getCurrentExpSpin()
        {
            return 0;
        }

    }

}
