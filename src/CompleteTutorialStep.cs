/*
 * Marks a tutorial step done by storing 1 under its key and saving immediately.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class CompleteTutorialStep : FsmStateAction
{
	public FsmString step;

	public override void OnEnter()
	{
		base.OnEnter();
		PersistenceManager.SetInt(string.Format("Tutorial Step {0}", step), 1);
		PersistenceManager.Save();
		Finish();
	}
}
