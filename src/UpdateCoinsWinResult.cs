/*
 * A PlayMaker state action that updates the coins win result on entering and then finishes at
 * once.
 */
using GameLogic;
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class UpdateCoinsWinResult : GameStateFsmAction {
	public override void OnEnter() {
		base.OnEnter();

		coinsController.UpdateWinResult();
		FinishState();
	}
}
