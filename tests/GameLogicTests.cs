/*
 * Checks the slot game logic on small tables written into MemoryIO: bet line wins, reel positions
 * and overloads, experience and bet levels, held-back coins, saved sessions, the config readers,
 * the box game, the doubler and the distributing roller. Objects get their tables from MemoryIO
 * keys, either through readConfig on a Configmanager or through the io passed to their
 * constructor. Each test then asserts the numbers those tables should give. NewBetLine, Grid,
 * SortTriples and ExpIO only build inputs or order outputs.
 */
using System;
using System.Linq;
using GameLogic;
using Xunit;

namespace Program.Tests
{
    public class GameLogicTests
    {
        /// <summary>
        /// The tests' expectations read each row as symbol, count, kind of win, value. Three 3s pay
        /// 10 on a line and five 3s pay 100. Three 0s give 10 free spins, three 5s give a
        /// multiplier of 2, and each 21 pays 5 to advertise (count 0).
        /// </summary>
        const string Pay = "3,3,betline,10\n3,5,betline,100\n4,3,betline,20\n0,3,freespin,10\n5,3,multi,2\n21,0,advertise,5";
        const string Lines = "1,1,1,1,1\n0,0,0,0,0\n2,2,2,2,2";

        /// <summary>
        /// PayLine is read first because BetLine takes it in its constructor. The left and right
        /// flags choose which end of a line may start a win.
        /// </summary>
        static BetLine NewBetLine(bool left, bool right)
        {
            var cm = new Configmanager(new MemoryIO().Put("slot/pay", Pay).Put("slot/bet", Lines), "slot");
            var pay = new PayLine();
            pay.readConfig(cm);
            var line = new BetLine(pay, left, right, 1);
            line.readConfig(cm);
            return line;
        }

        /// <summary>
        /// Each string is one grid row, first row first, with one symbol per reel.
        /// </summary>
        static int[][] Grid(params string[] rows)
        {
            return rows.Select(r => Util.a_intval3(r)).ToArray();
        }

        [Fact]
        public void BetLinePaysLinesFromTheLeftAndRightWithWildsAndFiveOfAKind()
        {
            var line = NewBetLine(true, true);

            Assert.True(line.check(Grid("6,7,8,9,6", "3,1,3,4,4", "7,8,9,6,7")));
            var win = Assert.Single(line.getBet());
            Assert.Equal((0, 10L, GameWinSideLine.slLeft, GameClassWin.cwNone), (win.betline_id, win.value, win.lineSide, win.classWin));
            Assert.Equal(new[] { true, true, true, false, false }, win.cells.Select(c => c.win));

            // Read from the right, the second row 8,9,4,1,4 gives 4,1,4: three 4s with the wild,
            // paying 20 on the last three cells.
            Assert.True(line.check(Grid("6,7,8,9,6", "8,9,4,1,4", "7,8,9,6,7")));
            win = Assert.Single(line.getBet());
            Assert.Equal((20L, GameWinSideLine.slRight), (win.value, win.lineSide));
            Assert.Equal(new[] { false, false, true, true, true }, win.cells.Select(c => c.win));

            Assert.True(line.check(Grid("1,3,3,3,3", "6,7,8,9,6", "7,8,9,6,7")));
            win = Assert.Single(line.getBet());
            Assert.Equal((1, 100L, GameClassWin.cw5OfKind), (win.betline_id, win.value, win.classWin));

            // With right-hand wins off, the grid that paid only from the right wins nothing.
            Assert.False(NewBetLine(true, false).check(Grid("6,7,8,9,6", "8,9,4,1,4", "7,8,9,6,7")));
        }

        [Fact]
        public void BetLinePaysScattersFreeSpinsMultiplierAndPerSymbolWinsIntoTotals()
        {
            var line = NewBetLine(true, false);

            // Symbols are counted anywhere on the grid here. Three 0s on three rows start 10 free
            // spins on three cells, three 5s give multiplier 2, and two 21s pay 5 each, 10 in all.
            // The middle row 8,0,5,6,21 makes no line win, so the totals hold exactly those three
            // kinds.
            Assert.True(line.check(Grid("0,7,21,9,5", "8,0,5,6,21", "7,5,9,0,7")));

            var wins = line.getBet();
            Assert.Contains(wins, w => w.type == GameTypeWin.wtFreespin && w.value == 10 && w.classWin == GameClassWin.cwFreeSpin && w.cells.Length == 3);
            Assert.Contains(wins, w => w.type == GameTypeWin.wtMulti && w.value == 2);
            Assert.Contains(wins, w => w.type == GameTypeWin.wtAdvertise && w.value == 10 && w.classWin == GameClassWin.cwAdvertise);
            var totals = line.getBetTotal();
            Assert.Equal(3, totals.Count);
            Assert.Contains(totals, t => t.type == GameTypeWin.wtFreespin && t.value == 10 && t.classWin == GameClassWin.cwFreeSpin);

            // Two experience entries of the same kind and class, 7 and 5, are expected to end as
            // one total of 12 after bet2total_bet.
            line.addSomeSym(2, GameTypeWin.wtExperience, GameClassWin.cwExpDiamond, 7, new GameWinCellRecord[0]);
            line.addSomeSym(2, GameTypeWin.wtExperience, GameClassWin.cwExpDiamond, 5, new GameWinCellRecord[0]);
            line.bet2total_bet();
            Assert.Contains(line.getBetTotal(), t => t.type == GameTypeWin.wtExperience && t.value == 12);
        }

        [Fact]
        public void RollerShowsReelsAtPositionsWithOverloadsAndFreeCells()
        {
            // Five strips, one per reel, of three symbols each; the freespin roller is all 1s.
            var cm = new Configmanager(new MemoryIO()
                .Put("slot/roller", "3,4,5\n6,7,8\n9,10,11\n12,13,14\n15,16,17")
                .Put("slot/freespin_roller", "1,1,1\n1,1,1\n1,1,1\n1,1,1\n1,1,1"), "slot");
            var roller = new Roller(new Random(1), 5, 3);
            roller.readConfig(cm);
            roller.setCurrent(GameState.gsBasic);
            roller.setPos(new[] { 0, 1, 2, 0, 0 });

            // Positions 0,1,2,0,0 make row 0 read each strip from those indexes: 3, 7, 11, 12, 15.
            // Row 2 goes two further and wraps past the strip's end. Reel 1 from index 1 lands on
            // index 0 (6), and reel 2 from index 2 lands on index 1 (10).
            Assert.Equal(new[] { 3, 7, 11, 12, 15 }, roller.getRoller()[0]);
            Assert.Equal(new[] { 5, 6, 10, 14, 17 }, roller.getRoller()[2]);

            roller.clearFreeCell();
            // addOverload takes column, row, symbol, so column 1 of row 2 becomes 0. setOverload
            // gives one symbol per column, here landing on row 0; -1 leaves a column alone, so
            // only column 4 becomes 21.
            roller.addOverload(1, 2, 0);
            roller.setOverload(new[] { -1, -1, -1, -1, 21 });
            Assert.Equal(0, roller.getRoller()[2][1]);
            Assert.Equal(21, roller.getRoller()[0][4]);
            // getOverload is a flat list of column,row,symbol triples. SortTriples orders them by
            // column so the check does not depend on their order.
            Assert.Equal(new[] { 1, 2, 0, 4, 0, 21 }, SortTriples(roller.getOverload()));
            // Of the 15 cells, the two overloaded ones are no longer free, leaving 13.
            Assert.Equal(13, roller.getFreeCell());

            var cell = new GameWinCellRecord();
            // Each call fills one free cell with 2, so 13 calls succeed and the fourteenth finds
            // no free cell.
            for (int i = 0; i < 13; i++)
                Assert.True(roller.overloadRandomFreeCell(2, ref cell));
            Assert.False(roller.overloadRandomFreeCell(2, ref cell));
            Assert.Equal(13, roller.getRoller().SelectMany(r => r).Count(s => s == 2));

            roller.clearOverload();
            Assert.Empty(roller.getOverload());
            // With the overloads cleared, the freespin strips show nothing but their 1s.
            roller.setCurrent(GameState.gsFreespin);
            Assert.All(roller.getRoller().SelectMany(r => r), s => Assert.Equal(1, s));
        }

        /// <summary>
        /// Cuts the array into triples and orders them by their first value; for example,
        /// 4,0,21,1,2,0 becomes 1,2,0,4,0,21. Values after the last full triple are dropped.
        /// </summary>
        static int[] SortTriples(int[] t)
        {
            return Enumerable.Range(0, t.Length / 3).Select(i => t.Skip(i * 3).Take(3).ToArray())
                .OrderBy(x => x[0]).SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Writes key=value lines under "exp", with any extra lines after the defaults. The test
        /// that passes max_num_betlevels=1 therefore repeats that key and expects the later value
        /// to count.
        /// </summary>
        static MemoryIO ExpIO(params string[] more)
        {
            return new MemoryIO().Put("exp", string.Join("\n", new[] {
                "wheel_of_fortune=1,2,3", "win.dist.crystal=100", "nowin.dist.crystal=200",
                "win.dist.bonusgame=10,20", "nowin.dist.bonusgame=30,40", "betlevel=1,2,5,10,20,50",
                "level.exp=100,200,300,400", "crystal.exp=10,20", "spin.exp=4,8", "uplevel=2",
                "num.betlevels.start=2", "max_num_betlevels=3", "S.min=0.5", "S.max=1" }.Concat(more)));
        }

        [Fact]
        public void GameExpLevelsAllowedBetLevelsAndNextPreviousBet()
        {
            var exp = new GameExp();
            exp.readConfig(new Configmanager_ini(ExpIO(), "exp"));

            // num.betlevels.start=2 lets a new player use the first two entries of betlevel, 1 and
            // 2.
            Assert.Equal(new long[] { 1, 2 }, exp.getAllowBetlevels());
            // The expected numbers fit level.exp being the experience each level takes: level 1
            // starts at 100, level 2 at 300 and level 3 at 600. So 150 is 50 of level 1's 200, a
            // part of 0.25, and 700 is 100 of level 3's 400, again 0.25.
            Assert.Equal(150, exp.addExp(150));
            Assert.True(exp.is_move_to_next_level());
            Assert.Equal(1, exp.getCurrentLevel());
            // is_move_to_next_level is expected true only after the call that crossed a level. A
            // further 10 that stays in level 1 clears it.
            exp.addExp(10);
            Assert.False(exp.is_move_to_next_level());
            Assert.Equal(1, exp.getLevelAndPart(150, out double part));
            Assert.Equal(0.25, part);

            exp.setExp(300);
            Assert.Equal(2, exp.getCurrentLevel());
            Assert.Equal(new long[] { 1, 2, 5 }, exp.getAllowBetlevels());
            // At level 2, bets 1, 2 and 5 are allowed. Next from 2 is 5 and next from 5 stays 5;
            // previous from 2 is 1 and from 1 stays 1. A request for 50, above the allowed scale,
            // gives 5.
            Assert.Equal(5, exp.setNextBetLevel(2));
            Assert.Equal(5, exp.setNextBetLevel(5));
            Assert.Equal(1, exp.setPrevBetLevel(2));
            Assert.Equal(1, exp.setPrevBetLevel(1));
            Assert.Equal(5, exp.realBetlevel(50));
            // Bet 1 is expected to cost 10 crystal experience and bet 5, the top allowed, 20. The
            // bonus distributions are read by index: index 1 of nowin.dist.bonusgame is 40, and
            // index 2, past its two entries, gives 0.
            Assert.Equal(20, exp.getPriceExpOfCrystal(5));
            Assert.Equal(10, exp.getPriceExpOfCrystal(1));
            Assert.Equal(new[] { 100 }, exp.getDistributeBonusCrystal(true));
            Assert.Equal(40, exp.getDistributeGameBonus(1, false));
            Assert.Equal(0, exp.getDistributeGameBonus(2, false));
            Assert.Equal((20L, 8L), (exp.getPrevPriceExpOfCrystal(2), exp.getPrevPriceExpOfSpin(2)));

            exp.setExp(700);
            Assert.Equal(3, exp.getCurrentLevel());
            Assert.Equal(0.25, exp.getCurrentPartLevel());
        }

        [Fact]
        public void GameExpPricesTheOnlyBetOfALevelAtTheTopOfTheScale()
        {
            var exp = new GameExp();
            exp.readConfig(new Configmanager_ini(ExpIO("max_num_betlevels=1"), "exp"));

            // max_num_betlevels=1 leaves one allowed bet, 2. It gets the first entries of
            // crystal.exp and spin.exp, 10 and 4.
            Assert.Equal(new long[] { 2 }, exp.getAllowBetlevels());
            Assert.Equal((10L, 4L), (exp.getPriceExpOfCrystal(2), exp.getPriceExpOfSpin(2)));
        }

        [Fact]
        public void GameFeeAsyncHoldsCoinsBackUntilStoppedAndStartsOneWinATurn()
        {
            var doubler = new GameDoubler(new MemoryIO().Put("exp", "doubler=1000"));
            doubler.setCoins(40);
            var fee = new GameFeeAsync(doubler);

            // doubler=1000 makes the doubler win, so 40 becomes 80. The fee was built before that
            // turn and still reports 40 until the win is stopped.
            doubler.turn();
            fee.beforeTurn();
            // Only one win may start per turn, so the second call gives -1. The started win of 40
            // is held back until stop adds it.
            int id = fee.startCoinsWin();
            Assert.Equal(-1, fee.startCoinsWin());
            Assert.Equal(40, fee.getLastValue());
            Assert.Equal(40, fee.getCoins());
            Assert.False(fee.isEmpty);
            fee.stop(id);
            Assert.Equal(80, fee.getCoins());

            // Without a new doubler turn, the same 40 starts again. With the -30 from startCoins,
            // stopAll gives 80 + 40 - 30 = 90, and reset returns to the doubler's own balance.
            fee.beforeTurn();
            fee.startCoinsWin();
            fee.startCoins(-30);
            Assert.Equal(2, fee.Count);
            fee.stopAll();
            Assert.True(fee.isEmpty);
            Assert.Equal(90, fee.getCoins());
            fee.reset();
            Assert.Equal(doubler.getCoins(), fee.getCoins());
        }

        [Fact]
        public void SessionManagerSavesAndReadsBackThroughLocalCrypt()
        {
            var io = new MemoryIO();
            var session = new SessionManager(io);
            // A name that was never saved is a new session. Long, int and string values all go
            // into the same store.
            session.startSession("player");
            Assert.True(session.is_newSession());
            session.setValue("coins", 1234567890123L);
            session.setValue("level", 7);
            session.setValue("state", "a=b");
            Assert.True(session.save());

            // Only checks that the first stored byte differs from 'c', the first letter of the
            // first key set.
            Assert.NotEqual((byte)'c', io.GetProfile("player").ToArray()[0]);
            var again = new SessionManager(io);
            again.startSession("player");
            Assert.False(again.is_newSession());
            // A second manager over the same io reads the values back, including the long beyond
            // int range; a key never set gives 0.
            Assert.Equal(1234567890123L, again.getLongValue("coins"));
            Assert.Equal(7, again.getIntValue("level"));
            Assert.Equal("a=b", again.getValue("state"));
            Assert.Equal(0, again.getIntValue("missing"));
        }

        [Fact]
        public void ConfigmanagersReadLocalCryptEncodedTablesAndIni()
        {
            var io = new MemoryIO().Put("slot/roller", " 1,2,3\r\n4,5,6\n").Put("exp", "a=1\nb=x=y\nnot a pair");

            var table = new Configmanager(io, "slot");
            // A leading space, a CRLF ending and a trailing newline still give two clean rows of
            // three; a missing table gives null.
            Assert.Equal(new[] { new[] { "1", "2", "3" }, new[] { "4", "5", "6" } }, table.getValues("roller"));
            Assert.Null(table.getValues("missing"));

            var ini = new Configmanager_ini(io, "exp");
            Assert.Equal("1", ini.getValue("a"));
            // The value of b=x=y keeps everything after the first '='. An absent key gives the
            // default passed in, and an absent file gives null.
            Assert.Equal("x=y", ini.getValue("b"));
            Assert.Equal("d", ini.getValue("c", "d"));
            Assert.Null(new Configmanager_ini(io, "missing").getValue("a"));
        }

        [Fact]
        public void GameBoxPaysItsBoxesAtTheBetLevelAndGameDoublerDoublesOrLoses()
        {
            // At bet level 3 with gamebox_num=4, each of the four turns pays 30, ten times the bet
            // level, classed small. A fifth turn past getMaxTurn pays nothing, and the coins sum
            // to 4 × 30 = 120.
            var box = new GameLogic.GameBox(new MemoryIO().Put("exp", "gamebox=5,*10\ngamebox_dist=0,2\ngamebox_num=4"), 3);
            Assert.Equal(4, box.getMaxTurn());
            for (int i = 0; i < 4; i++)
            {
                box.turn();
                Assert.Equal((30L, GameClassWin.cwSmall), (box.getCurrentWin(), box.getClassWin()));
            }
            box.turn();
            Assert.Equal((0L, GameClassWin.cwNoWin), (box.getCurrentWin(), box.getClassWin()));
            Assert.Equal(120, box.getCoins());
            // With only gamebox_dist given, the box is expected to have 12 turns.
            Assert.Equal(12, new GameLogic.GameBox(new MemoryIO().Put("exp", "gamebox_dist=0"), 1).getMaxTurn());

            var win = new GameDoubler(new MemoryIO().Put("exp", "doubler=1000"));
            win.setCoins(50);
            win.turn();
            // doubler=1000 is expected to win and doubler=-1 to lose: 50 doubles to 100 with 50
            // won, or drops to 0 with 50 lost.
            Assert.Equal((100L, 50L, 0L), (win.getCoins(), win.getCurrentWin(), win.getCurrentLoss()));

            var lose = new GameDoubler(new MemoryIO().Put("exp", "doubler=-1"));
            lose.setCoins(50);
            lose.turn();
            Assert.Equal((0L, 0L, 50L), (lose.getCoins(), lose.getCurrentWin(), lose.getCurrentLoss()));
        }

        [Fact]
        public void SmartRollerLandsInTheDrawnClassBoundsUnderItsEdge()
        {
            // Strips built only from 3, 4, 6 and 8, so the paying symbols 3 and 4 can line up
            // while 0, 5 and 21 never appear.
            var cm = new Configmanager(new MemoryIO().Put("slot/pay", Pay).Put("slot/bet", Lines)
                .Put("slot/roller", "3,4,6\n3,4,6\n3,6,4\n4,3,6\n6,4,8"), "slot");
            var pay = new PayLine();
            pay.readConfig(cm);
            var roller = new Roller(new Random(2), 5, 3);
            roller.readConfig(cm);
            roller.setCurrent(GameState.gsBasic);
            var line = new BetLine(pay, true, false, 1);
            line.readConfig(cm);
            var smart = new RollerDistributeClassic(new Random(3), 5, 3, line.getBetCfg(), roller.getRollerCfg(), pay.getPayCfg());
            // Puts the reels at the positions the distributing roller chose, then sums only the
            // bet line wins that layout pays.
            Func<long> payout = () =>
            {
                roller.setPos(smart.getPos());
                line.check(roller.getRoller());
                return line.getBet().Where(w => w.type == GameTypeWin.wtBetline).Sum(w => w.value);
            };

            // turn gives false before a class is set, and still gives false after setDistribute
            // until performDistribute runs.
            Assert.False(smart.turn());
            smart.setDistribute(GameClassWin.cwSmall, 1000, 20, 40, 10, 40);
            Assert.False(smart.turn());
            smart.performDistribute();
            // Twenty turns in a row must each pay between 20 and 40.
            for (int i = 0; i < 20; i++)
            {
                Assert.True(smart.turn());
                Assert.InRange(payout(), 20, 40);
            }

            // After setEdgeGameClassWin with 15, the payout is expected to fall between 10 and 15.
            smart.setEdgeGameClassWin(GameClassWin.cwSmall, 15);
            Assert.True(smart.turn());
            Assert.InRange(payout(), 10, 15);

            smart.clearDistribute();
            // 5000 to 6000 is far beyond three lines of this pay table, which pays at most 100
            // each, so turn is expected to give false.
            smart.setDistribute(GameClassWin.cwBig, 1000, 5000, 6000, 5000, 6000);
            smart.performDistribute();
            Assert.False(smart.turn());
        }
    }
}
