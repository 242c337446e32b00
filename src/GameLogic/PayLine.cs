/*
 * Loads the pay table from the "pay" config rows and indexes it for lookup by symbol, count and
 * win type. readConfig must run first. It puts every row in payCfg and one record per
 * symbol_count_type key in hash. It also puts lists of non-betline records per symbol_count key in
 * hash_not_betline, and the distinct win types in the array getTypes returns. check and
 * check_not_betline rebuild the same keys and hand back the match through a ref parameter.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace GameLogic {
    public class PayLine {
        List<GamePayRecord> payCfg;

        private
        Hashtable hash;

        private
        Hashtable hash_not_betline;

        /// <summary>
        /// Distinct win types seen by readConfig; null until it runs.
        /// </summary>
        private GameTypeWin[] types;

        public
        PayLine()
        {
            payCfg = new List<GamePayRecord>();
            hash = new Hashtable();
            hash_not_betline = new Hashtable();
        }

        public
        void readConfig(IConfigmanager cm)
        {
            var types = new System.Collections.Generic.HashSet<GameTypeWin>();
            string[][] a = cm.getValues("pay");
            for (int i = 0; i < a.Length; i++) {
                GamePayRecord line = new GamePayRecord();
                line.id = i;
                // Each row is read as symbol, count, type name, value; a cell that fails to parse
                // leaves its field at 0, and a row with fewer than four cells throws.
                int.TryParse(a[i][0], out line.sym);
                int.TryParse(a[i][1], out line.num);
                int.TryParse(a[i][3], out line.value);
                string stype = a[i][2];
                // Only these four exact lowercase names select special types; any other text,
                // including an empty cell, becomes wtBetline.
                if (stype.Equals("freespin")) {
                    line.type = GameTypeWin.wtFreespin;
                } else if (stype.Equals("advertise")) {
                    line.type = GameTypeWin.wtAdvertise;
                } else if (stype.Equals("multi")) {
                    line.type = GameTypeWin.wtMulti;
                } else if (stype.Equals("exp")) {
                    line.type = GameTypeWin.wtExperience;
                } else {
                    line.type = GameTypeWin.wtBetline;
	            }
	            payCfg.Add(line);
                types.Add(line.type);
                // The key uses the enum name, e.g. symbol 5, count 3, betline gives
                // "5_3_wtBetline"; a later row with the same key replaces the earlier one here,
                // while both stay in payCfg.
                hash[line.sym.ToString() + "_" + line.num.ToString() + "_" + line.type.ToString()] = line;
                if (line.type != GameTypeWin.wtBetline) {
                    List<GamePayRecord> lines;
                    // Non-betline records for the same symbol and count share one list, so one
                    // combination can pay several special types at once.
                    if (hash_not_betline.Contains(line.sym.ToString() + "_" + line.num.ToString())) {
                        lines = (List<GamePayRecord>)hash_not_betline[line.sym.ToString() + "_" + line.num.ToString()];
                    } else {
                        lines = new List<GamePayRecord>();
                        hash_not_betline[line.sym.ToString() + "_" + line.num.ToString()] = lines;
	                }
                    lines.Add(line);
	            }
	        }
            // Types are copied from a hash set, so their order is not tied to the order of the
            // config rows.
            this.types = new GameTypeWin[types.Count];
            types.CopyTo(this.types);

        }

        public
        GameTypeWin[] getTypes()
        {
            return this.types;
        }

        public
        bool check(int sym, int num, GameTypeWin type, ref GamePayRecord c)
        {
            // Must match the key format built in readConfig; c is left untouched when there is no
            // entry.
            string h = sym.ToString() + "_" + num.ToString() + "_" + type.ToString();
            if (hash.Contains(h)) {
                c = (GamePayRecord)hash[h];
                return true;
            }
            return false;
        }


        public
        bool check_not_betline(int sym, int num, ref List<GamePayRecord> c)
        {
            // Key has no type part, matching the grouping of non-betline records; the returned
            // list is the stored one, not a copy.
            string h = sym.ToString() + "_" + num.ToString();
            if (hash_not_betline.Contains(h)) {
                c = (List<GamePayRecord>)hash_not_betline[h];
                return true;
            }
            return false;
        }


        public
        List<GamePayRecord>
        getPayCfg()
        {
            return this.payCfg;
        }

    }
}
