/*
 * Handles the move from free spins back to basic play. When the current mode is free spin and the
 * next is basic, it takes the slots and bet controllers out of free-spin mode. If the free spins
 * won coins, it shows the outro popup first and finishes after that.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class CheckExitFromFreeSpinMode : GameStateFsmAction
{
    public override void OnEnter()
    {
        base.OnEnter();

        if (GameLogic.NextGameMode == global::GameLogic.GameState.gsBasic && GameLogic.GameMode == global::GameLogic.GameState.gsFreespin)
        {
            slotsController.SetFreeSpinMode(false);
            betController.SetFreeSpinMode(false);

            if (GameLogic.SubTotalWin > 0)
            {
                // The popup action and FinishState run in sequence, so the state is marked to
                // finish only after the popup raises its hide event.
                LinearMultyAction action =
                    new LinearMultyAction(new ShowFinishFreeSpinPopupAction(winPopup, GameLogic.SubTotalWin),
                                          new FunctionalityAction(FinishState));
                action.Execute();
            }
            else
            {
                FinishState();
            }
        }
    }

    private class ShowFinishFreeSpinPopupAction : ExecutingAction
    {
        private readonly long coins;
        private readonly WinPopup popup;

        public ShowFinishFreeSpinPopupAction(WinPopup popup, long coins)
        {
            this.popup = popup;
            this.coins = coins;
        }

        public override void Execute()
        {
            // The handler subscribes before the popup is shown so the hide event is not missed,
            // and it unsubscribes itself so a later hide of the same popup does not advance this
            // action again.
            popup.HideWinPopup += Popup_Hided;
            popup.FreeSpinsOutro(coins);
        }

        private void Popup_Hided(object sender, WinPopup.HideWinPopupArgs hideWinPopupArgs) { popup.HideWinPopup -= Popup_Hided; InvokeNextActions(); }
    }
}
