/*
 * A PlayMaker state base that runs the action from GetAction and finishes the state when that
 * action completes, or early when the spin button is pressed. A null action finishes on the first
 * update.
 */
using HutongGames.PlayMaker;

public abstract class TerminatedAction : GameStateFsmAction {
	protected bool finished;
	protected ExecutingAction terminatedAction;

	public override void OnEnter() {
		base.OnEnter();

		finished = false;
		terminatedAction = GetAction();

		if(terminatedAction != null) {
			var action = new LinearMultyAction(
				terminatedAction,
				new FunctionalityAction(
					() => {
						finished = true;
					}));
			action.Execute();
		} else {
			finished = true;
		}
	}

	protected abstract ExecutingAction GetAction();

	protected virtual void TerminationUpdate() {
		if(finished) {
			FinishState();
		} else if(spinButtonController.Pressed) {
			// An early press first detaches the chain and then terminates the action, which must
			// implement ITerminated or the cast throws.
			terminatedAction.BreakConnections();
			((ITerminated)terminatedAction).Terminate();
			FinishState();
		}
	}

	public override void OnUpdate() {
		base.OnUpdate();
		TerminationUpdate();
	}
}
