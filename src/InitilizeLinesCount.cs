/*
 * Stores in linesCount the number of simple win lines, plus one if the spin has a free-spin line;
 * for example, 3 simple lines and a free-spin line give 4.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class InitilizeLinesCount : GameStateFsmAction
{
    public FsmInt linesCount;

    public override void OnEnter()
    {
        base.OnEnter();
        SpinResult spinResult = GameLogic.SpinResult;
        int count = spinResult.AllSimpleLines.Count;
        if (spinResult.FreespinLine != null)
        {
            ++count;
        }
        linesCount.Value = count;
        FinishState();
    }
}
