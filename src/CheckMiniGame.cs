/*
 * Finishes the state on the next update and does nothing else on entry.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class CheckMiniGame : GameStateFsmAction
{
    public override void OnEnter()
    {
        base.OnEnter();

        FinishState();
    }
}
