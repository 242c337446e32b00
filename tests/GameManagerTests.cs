/*
 * Runs whole spins through GameManager on the shipped game tables and checks betting, payouts,
 * free spins, experience, gifts, saving, and the frozen wilds of Angler and Starburst. ShippedIO
 * hands the manager the forced grids in order, and spins go on at random once they run out. New
 * builds a manager and then picks its game, before any turn. Expected values are often worked out
 * independently, for example with a BetLine run over the same grid.
 */
using System;
using System.Linq;
using GameLogic;
using Xunit;

namespace Program.Tests
{
    public class GameManagerTests
    {
        /// <summary>A forced spin as DebugManager reads it: reel positions, then every cell of the rows (top first) as col,row,sym.</summary>
        static string Grid(params string[] rows)
        {
            // Each symbol becomes col,row,sym, row 0 first, after reel positions of all zeros. For
            // example, rows "3,4" and "5,6" give "0,0,3,1,0,4,0,1,5,1,1,6".
            var cells = rows.SelectMany((r, row) => Util.a_intval3(r).Select((sym, col) => col + "," + row + "," + sym));
            return "0,0,0,0,0|" + string.Join(",", cells);
        }

        /// <summary>
        /// No symbol repeats along a row of Blank, and the tests expect it to pay nothing. Scatters
        /// puts three 0s on separate rows, Crystals fills all 15 cells with 2, and MiddleWild sets
        /// one wild 1 in the middle of reel 2.
        /// </summary>
        static readonly string Blank = Grid("3,4,5,6,7", "3,4,5,6,7", "3,4,5,6,7");
        static readonly string Scatters = Grid("0,4,5,6,7", "3,0,5,6,7", "3,4,0,6,7");
        static readonly string Crystals = Grid("2,2,2,2,2", "2,2,2,2,2", "2,2,2,2,2");
        static readonly string MiddleWild = Grid("3,4,5,6,7", "3,4,1,6,7", "3,4,5,6,7");

        static GameManager New(IIOService io, GameLogicList logic)
        {
            var manager = new GameManager(io);
            manager.setGameLogic(logic);
            return manager;
        }

        [Fact]
        public void SpinChargesTheBetAndPaysTheLinesBetLineFindsAtTheBetLevel()
        {
            // Row 1 holds three 9s followed by the wild 1.
            string[] rows = { "4,5,6,7,8", "9,9,9,1,3", "5,6,7,8,4" };
            var io = new ShippedIO().Spins(Grid(rows), Blank);
            var manager = New(io, GameLogicList.glJackHammer);
            // One step up the bet scale, so the win is checked at a bet above the lowest.
            manager.setNextBetLevel();
            long bet = manager.getBetValue(), coins = manager.getCoins();

            Assert.True(manager.turn());

            // The expected win comes from a BetLine over the same rows with the jackhammer tables,
            // left wins only, multiplied by the bet.
            var cm = new Configmanager(io, "jackhammer");
            var pay = new PayLine();
            pay.readConfig(cm);
            var line = new BetLine(pay, true, false, 1);
            line.readConfig(cm);
            line.check(rows.Select(r => Util.a_intval3(r)).ToArray());
            long win = line.getBet().Where(w => w.type == GameTypeWin.wtBetline).Sum(w => w.value) * bet;
            Assert.True(win > 0);
            Assert.Equal((bet, win), (manager.getCurrentLoss(), manager.getCurrentWin()));
            Assert.Equal(coins - bet + win, manager.getCoins());
            Assert.Contains(manager.getTotalWin(), t => t.type == GameTypeWin.wtBetline && t.value == win && t.classWin == GameClassWin.cwMedium);

            // The Blank spin after it charges the bet again and pays nothing, and the turn count
            // reaches 2.
            manager.turn();
            Assert.Equal((0L, coins - 2 * bet + win), (manager.getCurrentWin(), manager.getCoins()));
            Assert.Equal(2, manager.getCurrentTurn());
        }

        [Fact]
        public void SpinsGoOnAtRandomAfterTheForcedOnesRunOut()
        {
            // One forced spin, then 39 drawn at random, each still counted as a turn.
            var manager = New(new ShippedIO().Spins(Blank), GameLogicList.glJackHammer);
            for (int i = 0; i < 40; i++)
                manager.turn();
            Assert.Equal(40, manager.getCurrentTurn());
        }

        [Fact]
        public void ScattersStartFreeSpinsThatCostNothingAndEnd()
        {
            var io = new ShippedIO().Spins(new[] { Scatters }.Concat(Enumerable.Repeat(Blank, 9)).ToArray());
            var manager = New(io, GameLogicList.glJackHammer);

            // The scatter spin itself stays basic; its free spins show in the next state and in
            // leftSpin.
            manager.turn();
            int spins = (int)manager.getTotalWin().Single(t => t.type == GameTypeWin.wtFreespin).value;
            Assert.True(spins > 0);
            Assert.Equal((GameState.gsBasic, GameState.gsFreespin, spins), (manager.getCurrentState(), manager.getNextState(), manager.leftSpin()));

            // A balance of 0 shows that free spins cost nothing. None may lower the balance, loss
            // and coins stay 0, and leftSpin counts down by one. After the last free spin the next
            // state is basic, and a bet can no longer be covered.
            manager.setCoins(0);
            for (int i = 1; i <= spins; i++)
            {
                Assert.False(manager.is_DescreaseCoins());
                manager.turn();
                Assert.Equal((GameState.gsFreespin, 0L, 0L), (manager.getCurrentState(), manager.getCurrentLoss(), manager.getCoins()));
                Assert.Equal(spins - i, manager.leftSpin());
            }
            Assert.Equal(GameState.gsBasic, manager.getNextState());
            Assert.True(manager.is_DescreaseCoins());

            // With coins back, a basic spin charges the full bet.
            manager.setCoins(1000);
            manager.turn();
            Assert.Equal((GameState.gsBasic, manager.getBetValue()), (manager.getCurrentState(), manager.getCurrentLoss()));
        }

        [Fact]
        public void NextAndPreviousBetStayWithinTheLevelAndTheBetFallsToWhatTheBalanceCovers()
        {
            var manager = New(new ShippedIO(), GameLogicList.glJackHammer);
            long[] allowed = manager.exp.getAllowBetlevels();
            Assert.True(allowed.Length > 1);

            // The manager starts at the lowest allowed bet. Each next step moves to the following
            // level; at the last one, next stays put and the bet equals get_MaxBetlevelOfLevel.
            Assert.Equal(allowed[0], manager.getBetLevel());
            Assert.False(manager.is_allow_PrevBetLevel());
            foreach (long level in allowed.Skip(1))
            {
                Assert.True(manager.is_allow_NextBetLevel());
                Assert.Equal(level, manager.setNextBetLevel());
            }
            Assert.False(manager.is_allow_NextBetLevel());
            Assert.Equal(allowed[^1], manager.setNextBetLevel());
            Assert.Equal(manager.get_MaxBetlevelOfLevel(), manager.getBetValue());
            Assert.True(manager.is_allow_PrevBetLevel());
            Assert.Equal(allowed[^2], manager.setPrevBetLevel());

            // At the top bet with a balance of only the level below, is_DescreaseCoins reports the
            // shortfall. getMaxAllowedBetValue then lowers the bet to that balance, and the
            // shortfall clears.
            manager.setNextBetLevel();
            manager.setCoins(allowed[^2]);
            Assert.True(manager.is_DescreaseCoins());
            Assert.Equal(allowed[^2], manager.getMaxAllowedBetValue());
            Assert.False(manager.is_DescreaseCoins());
        }

        [Fact]
        public void CrystalsAndSpinsAddExperienceAndALevelUpPaysAndReportsItsBonus()
        {
            // Crystal spins repeat until the level rises, at most ten of them.
            var manager = New(new ShippedIO().Spins(Enumerable.Repeat(Crystals, 10).ToArray()), GameLogicList.glMythicMaiden);
            long coins = 0;
            for (int i = 0; !manager.is_move_to_next_level(); i++)
            {
                Assert.True(i < 10);
                long exp = manager.getExp(), price = manager.getCurrentCrystalPriceExp();
                coins = manager.getCoins();
                manager.turn();

                // Each of the 15 crystal cells earns the current crystal price, and the spin adds
                // its own experience; together they make the turn's whole gain.
                Assert.Equal(15 * price, manager.getCurrentExpDiamond(-1));
                Assert.True(manager.getCurrentExpSpin() > 0);
                Assert.Equal(exp + manager.getCurrentExpDiamond(-1) + manager.getCurrentExpSpin(), manager.getExp());
                Assert.Contains(manager.getListWin(), w => w.classWin == GameClassWin.cwExpDiamond && w.cells.Length == 15);
                Assert.Contains(manager.getListWin(), w => w.classWin == GameClassWin.cwExpSpin && w.value == manager.getCurrentExpSpin() && w.cells.Length == 0);
            }

            Assert.Equal(1, manager.getCurrentLevel());
            var bonus = Assert.Single(manager.getBonus(), b => b.type == GameClassBonus.cbCoins);
            Assert.True(bonus.value > 0);
            // The level-up spin costs its bet and pays only the coin bonus, so the crystal grid
            // adds no line win.
            Assert.Equal(coins - manager.getBetValue() + bonus.value, manager.getCoins());
        }

        [Fact]
        public void GiftCoinsWaitForTheTimerAndTakingThemRestartsIt()
        {
            var io = new ShippedIO();
            var manager = New(io, GameLogicList.glJackHammer);
            long coins = manager.getCoins();
            Assert.False(manager.isGiftCoins());
            // A fresh profile's gift is not ready yet. The wait is between one second and a day,
            // shown as two or more digits, a colon and two digits.
            Assert.InRange(manager.getGiftTimeSec(), 1, 24 * 3600);
            Assert.Matches(@"^\d\d+:\d\d$", manager.getGiftTimeStr());
            Assert.Equal(0, manager.takeGiftCoins());
            Assert.Equal(coins, manager.getCoins());

            // The manager saves first so the profile exists, and the edited gift.time saved after
            // it is the last write. A time a minute in the past means the wait is over.
            manager.save();
            var session = new SessionManager(io);
            session.startSession("profile");
            session.setValue("gift.time", (long)Util.ToUnixTimeStamp(DateTime.Now) - 60);
            session.save();

            // A new manager reads that time and finds the gift ready with 0 seconds left. Taking
            // it adds the gift to the coins and restarts the wait, so a second take gives 0.
            manager = New(io, GameLogicList.glJackHammer);
            Assert.True(manager.isGiftCoins());
            Assert.Equal((0, "00:00"), (manager.getGiftTimeSec(), manager.getGiftTimeStr()));
            long gift = manager.takeGiftCoins();
            Assert.True(gift > 0);
            Assert.Equal(coins + gift, manager.getCoins());
            Assert.False(manager.isGiftCoins());
            Assert.Equal(0, manager.takeGiftCoins());
        }

        [Fact]
        public void SaveAndANewGameManagerRestoreCoinsExperienceBetAndTheStateOfEachMechanic()
        {
            // The crystal spin adds experience and the scatter spin leaves free spins pending, so
            // both must survive the save.
            var io = new ShippedIO().Spins(Crystals, Scatters);
            var manager = New(io, GameLogicList.glMythicMaiden);
            manager.setNextBetLevel();
            manager.turn();
            manager.turn();
            manager.addCoins(123);
            manager.save();

            // A second manager over the same io restores coins, experience, level, bet level, the
            // turn count of 2 and the pending free spins.
            var again = New(io, GameLogicList.glMythicMaiden);
            Assert.True(again.getExp() > 0);
            Assert.Equal((manager.getCoins(), manager.getExp(), manager.getCurrentLevel(), manager.getBetLevel(), 2),
                (again.getCoins(), again.getExp(), again.getCurrentLevel(), again.getBetLevel(), again.getCurrentTurn()));
            int spins = (int)manager.getTotalWin().Single(t => t.type == GameTypeWin.wtFreespin).value;
            Assert.Equal((GameState.gsFreespin, spins), (again.getNextState(), again.leftSpin()));

            // Switching the game drops the pending free spins but keeps the coins.
            again.setGameLogic(GameLogicList.glAngler);
            Assert.Equal((GameState.gsBasic, 0), (again.getNextState(), again.leftSpin()));
            Assert.Equal(manager.getCoins(), again.getCoins());
        }

        [Fact]
        public void AnglerWildsStayFrozenOnTheirCellsForTheNextSpinsThenRelease()
        {
            // MiddleWild puts a wild at column 2, row 1. The next grid has 8,8 before a 5 in that
            // cell, so only the frozen wild completes three 8s. The Blank spin after that releases
            // the cell.
            var io = new ShippedIO().Spins(MiddleWild, Grid("3,4,5,6,7", "8,8,5,6,7", "3,4,5,6,7"), Blank);
            var manager = New(io, GameLogicList.glAngler);

            manager.turn();
            var frozen = Assert.Single(manager.getFreezeList());
            Assert.Equal((2, 1, 1), (frozen.col, frozen.row, frozen.sym));

            manager.turn();
            Assert.True(manager.is_freeze(2, 1));
            // getRoller is read row first, so row 1, column 2 still shows the wild.
            Assert.Equal(1, manager.getRoller()[1][2]);
            Assert.True(manager.getCurrentWin() > 0);

            manager.turn();
            Assert.False(manager.is_freeze(2, 1));
            Assert.Empty(manager.getFreezeList());
        }

        [Fact]
        public void StarburstMiddleRowWildExpandsOverItsReelForFreeRespinsWhileNewWildsLand()
        {
            // Spin one lands the middle wild on reel 2, and spin two a new one on reel 1. Spin
            // three puts 8s on row 0 around both wild reels, reading 8,1,1,8,8.
            var io = new ShippedIO().Spins(MiddleWild, Grid("3,4,5,6,7", "3,1,5,6,7", "3,4,5,6,7"),
                Grid("8,3,3,8,8", "3,4,5,6,7", "3,4,5,6,7"), Blank);
            var manager = New(io, GameLogicList.glStarburst);
            // Columns whose three cells are all frozen as wild 1, in ascending order: each one is
            // a wholly expanded reel.
            Func<int[]> frozenReels = () => manager.getFreezeList().GroupBy(c => c.col)
                .Where(g => g.Count() == 3 && g.All(c => c.sym == 1)).Select(g => g.Key).OrderBy(c => c).ToArray();

            manager.turn();
            Assert.Equal(new[] { 2 }, frozenReels());
            Assert.Equal(GameState.gsFreespin, manager.getNextState());

            manager.turn();
            Assert.Equal((GameState.gsFreespin, 0L), (manager.getCurrentState(), manager.getCurrentLoss()));
            Assert.Equal(new[] { 1, 2 }, frozenReels());
            Assert.Equal(GameState.gsFreespin, manager.getNextState());

            // No new wild lands in spin three, so the freezes end and the following spin is a paid
            // basic one.
            manager.turn();
            Assert.Equal((GameState.gsFreespin, 0L), (manager.getCurrentState(), manager.getCurrentLoss()));
            Assert.True(manager.getCurrentWin() > 0);
            Assert.Empty(manager.getFreezeList());
            Assert.Equal(GameState.gsBasic, manager.getNextState());

            manager.turn();
            Assert.Equal(manager.getBetValue(), manager.getCurrentLoss());
        }
    }
}
