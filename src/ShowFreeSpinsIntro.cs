/*
 * Switches the slots and bet controllers into free-spin mode. If the spin has a free-spin win
 * class, it shows the win popup for the first one and queues FinishState after it; otherwise the
 * sequence holds only FinishState.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class ShowFreeSpinsIntro : GameStateFsmAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        slotsController.SetFreeSpinMode(true);
        betController.SetFreeSpinMode(true);

        List<ExecutingAction> actions = new List<ExecutingAction>();

        SpinResult spinResult = GameLogic.SpinResult;
        ExecutingAction queue = CheckFreeSpin(spinResult);
        if(queue != null)
        {
            actions.Add(queue);
        }

        actions.Add(new FunctionalityAction(FinishState));
        LinearMultyAction action = new LinearMultyAction(actions.ToArray());
        action.Execute();
    }

    private ExecutingAction CheckFreeSpin(SpinResult spinResult)
    {
        // Only the first cwFreeSpin entry is used, and its value is passed to the popup.
        foreach (var totalWin in spinResult.TotalWin)
        {
            if (totalWin.classWin == global::GameLogic.GameClassWin.cwFreeSpin)
            {
                ShowPopupAction popupAction = new ShowPopupAction(winPopup, totalWin.classWin, totalWin.value);
                return popupAction;
            }
        }
        return null;
    }
}
