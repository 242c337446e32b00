/*
 * A PlayMaker state action that, on entering, builds an ordered list of post-spin steps from the
 * spin's total-win records and runs them in sequence. The order is the five-of-a-kind popup, then
 * the big-win popup, then the advertisement bonus game, and a final step finishes the state. Each
 * Check method scans TotalWin and returns an action for the first matching record only, or null,
 * and the Add methods skip nulls.
 */
using System;
using System.Collections.Generic;
using GameLogic;
using HutongGames.PlayMaker;
using UnityEngine;
using Random = UnityEngine.Random;

[ActionCategory("Multi slot")]
public class ShowTotalWinPopup : GameStateFsmAction {
	LinearMultyAction action;

	public override void OnEnter() {
		base.OnEnter();

		var spinResult = GameLogic.SpinResult;
		var actions = new List<ExecutingAction>();


		AddFiveOfKind(actions, spinResult);
		AddWinSize(actions, spinResult);
		AddAdvertisement(actions, spinResult);

		// The finishing step is appended last, so FinishState comes after the queued popups in
		// sequence.
		actions.Add(new FunctionalityAction(FinishState));

		action = new LinearMultyAction(actions.ToArray());
		action.Execute();
	}

	private void AddAdvertisement(ICollection<ExecutingAction> actions, SpinResult spinResult) {
		var adveritsment = CheckAdvertisement(spinResult);

		if(adveritsment != null) {
			actions.Add(adveritsment);
		}
	}

	private void AddFiveOfKind(List<ExecutingAction> actions, SpinResult spinResult) {
		var fiveOfKind = CheckFiveOfKind(spinResult);

		// The five-of-a-kind popup is dropped when the same spin also has a big, extra big or
		// ultra big win, so only the larger popup appears.
		if(fiveOfKind != null && !HasBigWin(spinResult)) {
			actions.Add(fiveOfKind);
		}
	}

	private void AddWinSize(List<ExecutingAction> actions, SpinResult spinResult) {
		var winSize = CheckWinSize(spinResult);

		if(winSize != null) {
			actions.Add(winSize);
		}
	}

	private class ShopBonusGameAction : ExecutingAction {
		public enum Mode {
			Coins,
			Game
		}

		readonly Mode currentMode;
		readonly MinigamesManager manager;

		public ShopBonusGameAction(MinigamesManager manager, Mode mode) {
			this.manager = manager;
			currentMode = mode;
		}

		public override void Execute() {
			switch(currentMode) {
				case Mode.Coins:
					manager.ShowBonusGameWithPrize();
					break;
				case Mode.Game:
					manager.ShowBonusGameWithAd();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}

	private ExecutingAction CheckAdvertisement(SpinResult spinResult) {
		foreach(var win in spinResult.TotalWin) {
			if(win.classWin == GameClassWin.cwAdvertise) {
				// A positive coin amount from the last advertiser selects the coins mode; zero or
				// less selects the ad game.
				if(GameLogic.LastAdvertiserCoins > 0) {
					return new ShopBonusGameAction(minigamesManager, ShopBonusGameAction.Mode.Coins);
				}

				return new ShopBonusGameAction(minigamesManager, ShopBonusGameAction.Mode.Game);
			}
		}

		return null;
	}

	private ExecutingAction CheckFiveOfKind(SpinResult spinResult) {
		// Five-of-a-kind is never shown for the glStarburst mechanic.
		if(game.gameMechanic != GameLogicList.glStarburst) {
			foreach(var win in spinResult.TotalWin) {
				if(win.classWin == GameClassWin.cw5OfKind) {
					var action = new ShowPopupAction(winPopup, win.classWin, win.value);
					return action;
				}
			}
		}

		return null;
	}

	private ExecutingAction CheckWinSize(SpinResult result) {
		foreach(var win in result.TotalWin) {
			// Only the first big, extra big or ultra big record in TotalWin order is shown; any
			// later ones are ignored.
			if(win.classWin == GameClassWin.cwBig || win.classWin == GameClassWin.cwExtraBig || win.classWin == GameClassWin.cwUltraBig) {
				var action = new ShowPopupAction(winPopup, win.classWin, win.value);
				return action;
			}
		}
		return null;
	}

	private bool HasBigWin(SpinResult spinResult) {
		foreach(var win in spinResult.TotalWin) {
			if(win.classWin == GameClassWin.cwBig || win.classWin == GameClassWin.cwExtraBig || win.classWin == GameClassWin.cwUltraBig) {
				return true;
			}
		}

		return false;
	}
}
