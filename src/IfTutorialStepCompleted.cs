/*
 * Yes branch when the step's key, formatted as CompleteTutorialStep writes it, holds 1.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfTutorialStepCompleted : BaseConditionAction
{
	public FsmString step;

	protected override bool Condition()
	{
		return PersistenceManager.GetInt(string.Format("Tutorial Step {0}", step), 0) == 1;
	}
}
