/*
 * Base class for the slot's PlayMaker actions. It holds static references to controllers and
 * popups that Initialize assigns and every other action reads, so Initialize must run before them.
 * FinishState only sets a flag. The next OnUpdate then fires finishedEvent, if one is set, and
 * calls Finish, so a request made in OnEnter or in an event callback takes effect on the following
 * update.
 */
using HutongGames.PlayMaker;

public abstract class GameStateFsmAction : FsmStateAction
{
    public FsmEvent finishedEvent;
    protected bool needFinish;

    protected static RatePopup ratePopup;
    protected static SpinLeftPopup spinLeftPopup;
    protected static WinVisualiser winVisualiser;
    protected static WinPopup winPopup;
    protected static LevelPopup levelPopup;

    protected static SlotsController slotsController;
    protected static SpinButtonController spinButtonController;

    protected static CoinsController coinsController;
    protected static DiamondsController diamondsController;
    protected static BetController betController;

    protected static UIBridge game;

    protected static MinigamesManager minigamesManager;

    protected GameLogicWrapper GameLogic
    {
        get
        {
            return GameContext.GameLogic;
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // The flag is cleared on both enter and exit so that a finish requested in one visit never
        // carries over into the next.
        needFinish = false;
    }

    public override void OnExit()
    {
        base.OnExit();
        needFinish = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (needFinish)
        {
            if (finishedEvent != null)
            {
                Fsm.Event(finishedEvent);
            }
            Finish();
        }
    }

    protected void FinishState()
    {
        needFinish = true;
    }
}
