/*
 * Passes every constructor argument unchanged to RollerDistributeClassic and adds nothing else, so
 * it behaves as that base class.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameLogic {
    public class RollerDistribute: RollerDistributeClassic {
        public
        RollerDistribute(System.Random random, int col, int row, int[][] betline_cfg, int[][] roller_cfg, List<GamePayRecord> payline_cfg)
        : base (random, col, row, betline_cfg, roller_cfg, payline_cfg) {
        }
    }
}
