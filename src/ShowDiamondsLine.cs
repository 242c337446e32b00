/*
 * Plays the special-line animations of the current spin together: bonus game, diamonds, free spin
 * and advertise. They play only once per spin result. The state either finishes at once or, when
 * wait is set, after the combined animation ends.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class ShowDiamondsLine : GameStateFsmAction
{
    public FsmBool wait;

    public override void OnEnter()
    {
        base.OnEnter();
        bool wait = this.wait.Value;

        SpinResult spinResult = GameLogic.SpinResult;
        List<ExecutingAction> actions = new List<ExecutingAction>();
        // CompleteSpecialAction marks the result, so a later visit for the same spin adds no
        // animations and simply finishes.
        if (!spinResult.IsCompleteSpecialAction())
        {
            if (spinResult.BonusGameLine != null)
            {
                // A bonus game line forces waiting even when the wait parameter is false.
                wait = true;
                actions.Add(winVisualiser.GetShowSpecialLineAction(spinResult.BonusGameLine));
            }

            if (spinResult.DiamondsLine != null)
            {
                actions.Add(winVisualiser.GetShowSpecialLineAction(spinResult.DiamondsLine));
            }

            if (spinResult.FreespinLine != null)
            {
                actions.Add(winVisualiser.GetShowSpecialLineAction(spinResult.FreespinLine));
            }

            if (spinResult.AdvertiseLine != null)
            {
                actions.Add(winVisualiser.GetShowSpecialLineAction(spinResult.AdvertiseLine));
            }
            spinResult.CompleteSpecialAction();
        }

        ExecutingAction action;

        if (actions.Count > 0)
        {
            action = new ParallelMultyAction(actions.ToArray());
        }
        else
        {
            // With nothing to show, ExecutingAction.Empty is used so the waiting path still
            // reaches FinishState through the same sequence.
            action = ExecutingAction.Empty;
        }

        if (wait)
        {
            new LinearMultyAction(action, new FunctionalityAction(FinishState)).Execute();
        }
        else
        {
            action.Execute();
            FinishState();
        }
    }
}
