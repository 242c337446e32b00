/*
 * Freezer created for glMythicMaiden. FreezeCards ignores the cells and returns 0.
 */
using System.Collections.Generic;

public class MythicMaidenFreezer : Freezer {
	public MythicMaidenFreezer(SlotsController controller) : base(controller) {

	}

	public override float FreezeCards(IEnumerable<GameLogic.GameWinCellRecord> indexes) {
		return 0;
	}
}
