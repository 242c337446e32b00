/*
 * Base for per-mechanic freezers that act on winning cells through a SlotsController and return a
 * float from FreezeCards. Create builds the subclass that matches the game mechanic and throws for
 * any other mechanic.
 */
using System;
using System.Collections.Generic;
using GameLogic;

public abstract class Freezer {
	protected SlotsController controller;

	protected Freezer(SlotsController controller) {
		this.controller = controller;
	}

	public SlotsController Controller {
		get {
			return controller;
		}
		set {
			// This setter assigns only while no controller is set, whereas SetController always
			// overwrites it.
			if(controller == null) {
				controller = value;
			}
		}
	}

	public void SetController(SlotsController controller) {
		this.controller = controller;
	}

	public abstract float FreezeCards(IEnumerable<GameLogic.GameWinCellRecord> indexes);

	public static Freezer Create(GameLogicList logic, SlotsController controller) {
		switch(logic) {
			case GameLogicList.glMythicMaiden:
				return new MythicMaidenFreezer(controller);
			case GameLogicList.glAngler:
				return new AnglerFreezer(controller);
			case GameLogicList.glStarburst:
				return new StarburstFreezer(controller);
			default:
				throw new ArgumentOutOfRangeException("logic");
		}
	}
}
