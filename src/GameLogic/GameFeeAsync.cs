/*
 * Keeps a copy of a manager's coins, experience and level that changes only when pending amounts
 * are applied. Each start call stores a pending coin or experience amount under a new id, and
 * stop(id) adds it to the copy. beforeTurn advances a turn counter, and per-kind markers let
 * startCoinsWin, startCoinsLoss, startExpDiamond() and startExpSpin each register once per turn,
 * returning -1 on repeats. reset applies everything still pending, then overwrites the copy with
 * the manager's current values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic {
    public class GameFeeAsync {
        IGameAsyncManager manager;
        int idAsync;
        long async_exp;
        long async_coins;
        int level;
        double partLevel;
        long lastValue;
        Dictionary<int, GameFeeAsyncRecord> history;

        /// <summary>
        /// Holds the turn counter and, for each kind, the turn in which it last started; equality
        /// means that kind already ran this turn. All start at 0, so before the first beforeTurn
        /// every guarded start returns -1.
        /// </summary>
        int id_turn;
        int c_expdiamond;
        int c_expspin;
        int c_coinswin;
        int c_coinsloss;

        public GameFeeAsync(IGameAsyncManager manager) {
            this.manager = manager;
            idAsync = 0;
            history = new Dictionary<int, GameFeeAsyncRecord>();
            reset();
        }
        void Log(string functionName) {
        }
        public void reset() {
            stopAll();
            async_exp = manager.getExp();
            async_coins = manager.getCoins();
            level = manager.getCurrentLevel();
            partLevel = manager.getCurrentPartLevel();
            Log("reset");
        }
        public void beforeTurn() {
            id_turn++;
        }
        public int startCoinsWin() {
            Log("startCoinsWin");
            if (c_coinswin != id_turn) {
                c_coinswin = id_turn;
                return startCoins(manager.getCurrentWin());
            }
            return -1;
        }
        public int startCoinsLoss() {
            Log("startCoinsLoss");
            if (c_coinsloss != id_turn) {
                c_coinsloss = id_turn;
                return startCoins(-manager.getCurrentLoss());
            }
            return -1;
        }
        public int startCoins(long coins) {
            
            idAsync++;
            lastValue = coins;
            // Coins are stored as betline records. Losses arrive negated, so stop can always add.
            history[idAsync] = new GameFeeAsyncRecord(GameTypeWin.wtBetline, lastValue);
            Log("startCoins");
            return idAsync;
        }
        public int startExpDiamond() {
            Log("startExpDiamond");
            if (c_expdiamond != id_turn) {
                c_expdiamond = id_turn;
                idAsync++;
                lastValue = manager.getCurrentExpDiamond(-1);
                history[idAsync] = new GameFeeAsyncRecord(GameTypeWin.wtExperience, lastValue);
                return idAsync;
            } else {
                Log("Problem Double");
                return -1;
            }
        }
        public int startExpSpin() {
            Log("startExpSpin");
            
            
            if (c_expspin != id_turn) {
                c_expspin = id_turn;
                idAsync++;
                lastValue = manager.getCurrentExpSpin();
                history[idAsync] = new GameFeeAsyncRecord(GameTypeWin.wtExperience, lastValue);
                return idAsync;
            }
            return -1;
        }
        /// <summary>
        /// This overload has no once-per-turn guard, so it can register any number of times.
        /// </summary>
        public int startExpDiamond(int indexDiamond) {
            idAsync++;
            lastValue = manager.getCurrentExpDiamond(indexDiamond);
            history[idAsync] = new GameFeeAsyncRecord(GameTypeWin.wtExperience, lastValue);
            Log("startExpDiamond");
            return idAsync;
        }
        /// <summary>
        /// Returns the amount of the most recent start call, even if that record has already been
        /// stopped.
        /// </summary>
        public long getLastValue() {
            Log("getLastValue");
            return lastValue;
        }
        /// <summary>
        /// Unknown ids, including -1 from a refused start, are ignored. Experience records also
        /// recompute level and partLevel from the accumulated copy through the manager's
        /// getLevelAndPart.
        /// </summary>
        public void stop(int idAsync) {
            
            if (history.ContainsKey(idAsync)) {
                GameFeeAsyncRecord item = history[idAsync];
                switch (item.type) {
                    case GameTypeWin.wtBetline:
                        async_coins += item.value;
                        break;
                    case GameTypeWin.wtExperience:
                        async_exp += item.value;
                        level = manager.getLevelAndPart(async_exp, out partLevel);
                    
                        break;
                }
                history.Remove(idAsync);
            }
            Log("stop");
        }
        public void stopAll() {
            // Keys are copied first because stop removes entries, and a Dictionary throws if it is
            // modified while its Keys are being enumerated.
            List<int> keys = new List<int>();
            foreach (int key in history.Keys) {
                keys.Add(key);
            }
            foreach (int key in keys) {
                stop(key);
            }
            Log("stopAll");
        }

        public long getCoins() {
            return async_coins;
        }
        public int getLevel() {
            return level;
        }
        public double getPartLevel() {
            return partLevel;
        }
        public long getExp() {
            return async_exp;
        }
        public int Count {
            get {
                return history.Count;
            }
        }
        public bool isEmpty {
            get {
                return Count == 0;
            }
        }
    }
}
