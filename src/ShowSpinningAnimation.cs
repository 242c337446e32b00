/*
 * Runs one spin. If the player can afford it, the game logic spins, the reels animate
 * (dramatically when the result asks for it), and diamonds fly from the spin button. The state
 * finishes when the reels report that their animation has finished. Without enough coins, it shows
 * the out-of-coins popup, fires noCoins and finishes. During the spin, a button press stops the
 * reels early.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class ShowSpinningAnimation : GameStateFsmAction
{
    public FsmEvent noCoins;
    protected bool precessPressed = true;

    private void FireEvent(FsmEvent fsmEvent)
    {
        if (fsmEvent != null)
        {
            Fsm.Event(fsmEvent);
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Enter();
    }

    /// <summary>
    /// Called only from OnEnter; subclasses may override it.
    /// </summary>
    protected virtual void Enter()
    {
        // Cleared so that presses during the spin can stop the reels. The no-coins path sets it
        // back so OnUpdate ignores presses there.
        precessPressed = false;
        bool enough = GameLogic.CheckSpinOpportunity();
        betController.UpdateView();
        if (enough)
        {
            Spin();
            
            AdPopup popup = PopupsManager.Instance.adPopups.adPopupBetSection;
            SlibBridge bridge = SlibBridge.Instance;
            // A bet ad is shown only after a spin that does not block the button, when the bridge
            // asks for an ad and the popup's data is ready.
            if (!IfNeedToBlockButton.Check(GameLogic)&&
                bridge.IsNeedToShowBetAd() &&
                popup.IsSyncDataReady())
            {
                bridge.RegenerateBetAd();
                popup.Show(true, AdPopup.AdShowingMode.Bet, true);
            }
        }
        else
        {
            coinsController.ShowOutOfCoinsPopup();
            precessPressed = true;
            FireEvent(noCoins);
            FinishState();
        }

        // Clearing the press that started this spin keeps OnUpdate from treating it as a stop
        // request.
        spinButtonController.Pressed = false;
    }

    protected SpinResult Spin()
    {
        SpinResult spinResult = GameLogic.Spin();

        // The handler is subscribed before animating so the finish event is caught, and it
        // unsubscribes itself.
        slotsController.AnimationFinish += SlotsController_AnimationFinish;
        
        if (spinResult.NeedToPlayDramaticAnimation)
        {
            slotsController.AnimateDramatically(spinResult.Columns, spinResult.ColumnNumberWithSecondScatter);
        }
        else
        {
            slotsController.Animate(spinResult.Columns);
        }

        diamondsController.ShowDiamondsMovingFromSpinButton(spinResult.ExperienceForSpinLine);

        coinsController.UpdateView();
        return spinResult;
    }

    private void Stop()
    {
        // Set first so that the stop is handled once even if Pressed is set again during this
        // spin.
        precessPressed = true;
        slotsController.Stop();
        spinButtonController.Pressed = false;
        spinButtonController.IsButtonEnable = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (spinButtonController.Pressed && !precessPressed)
        {
            Stop();
        }
    }

    protected void SlotsController_AnimationFinish()
    {
        slotsController.AnimationFinish -= SlotsController_AnimationFinish;
        FinishState();
    }
}
