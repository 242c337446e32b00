using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfTutorialStepCompleted : BaseConditionAction
{
	public FsmString step;

	protected override bool Condition()
	{
		int num = PersistenceManager.GetInt(string.Format("Tutorial Step {0}", step), 0);
		return num == 1;
	}
}
