/*
 * Refreshes the bet view, enables the spin button and waits. On each update it checks for a press,
 * consumes it by clearing Pressed, and finishes the state.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class Idle : GameStateFsmAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        betController.UpdateView();
        spinButtonController.IsButtonEnable = true;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (spinButtonController.Pressed)
        {
            spinButtonController.Pressed = false;
            FinishState();
        }
    }
}
