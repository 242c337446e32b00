/*
 * First action of the slot FSM. It fills the static references shared by GameStateFsmAction from
 * UIBridge, PopupsManager and the FSM game object parameters. It then creates or reuses the
 * GameContext game logic for the current mechanic and initializes the bet, diamonds, coins and
 * slot controllers from it. Finally, it restores free-spin mode if the game is already in that
 * mode. InitializeData must run before InitializeGameLogic, because the latter uses the
 * controllers the former assigns.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Multi slot")]
public class Initialize : GameStateFsmAction
{
    public FsmGameObject slotsControllerGameObject;
    public FsmGameObject winVisualiserGameObject;
    
    private static bool initialized;

    /// <summary>
    /// Initializes game objects that will be used while game is working (controllers).
    /// </summary>
    protected void InitializeData()
    {
        UIBridge uiBridge = UIBridge.Instance;
        game = uiBridge;
        coinsController = uiBridge.coinsController;
        betController = uiBridge.betController;
        diamondsController = uiBridge.diamondsController;
        spinButtonController = uiBridge.spinButtonController;

        PopupsManager popupsManager = PopupsManager.Instance;
        PopupsManager.InGame inGamePopups = popupsManager.inGamePopups;
        ratePopup = popupsManager.ratePopup;
        spinLeftPopup = inGamePopups.spinLeftPopup;
        winPopup = inGamePopups.winPopup;
        levelPopup = inGamePopups.levelPopup;

        // GetComponentFromFSM returns null when the FSM variable is empty, and winVisualiser is
        // used two lines later, so winVisualiserGameObject must be set.
        slotsController = GetComponentFromFSM<SlotsController>(slotsControllerGameObject);
        winVisualiser = GetComponentFromFSM<WinVisualiser>(winVisualiserGameObject);

        winVisualiser.Initialize(diamondsController);
        minigamesManager = MinigamesManager.Instance;
    }

    private void InitializeControllers(GameLogicWrapper gameLogic)
    {
        betController.Initialize(gameLogic.Bet);
        diamondsController.Initialize(gameLogic.Diamonds);
        coinsController.Initialize(gameLogic.Coins);
        
        SlotColumn[] columns;
        // Reuses the columns of the last spin only when that spin was made with the same mechanic,
        // so the reels show that result again. Otherwise, for example after switching mechanic,
        // fresh columns come from GetRoller.
        if (gameLogic.SpinResult != null &&
            gameLogic.SpinResult.CurrentGameLogic == gameLogic.CurrentGameLogic)
        {
            columns = gameLogic.SpinResult.Columns;
            slotsController.Initialize(columns);
        }
        else
        {
            columns = gameLogic.GetRoller();
            slotsController.Initialize(columns);
        }
    }

    private void InitializeGameLogic()
    {
        global::GameLogic.GameLogicList mechanic = UIBridge.Instance.gameMechanic;
        // The game logic is created only once. On later entries it is switched only if the
        // mechanic differs, and ResetFee is called every time.
        if (GameContext.GameLogic == null)
        {
            GameContext.GameLogic = new GameLogicWrapper(mechanic);
        }
        else
        {
            if (GameContext.GameLogic.CurrentGameLogic != mechanic)
            {
                GameContext.GameLogic.SetGameLogic(mechanic);
            }

            GameContext.GameLogic.ResetFee();
        }

        InitializeControllers(GameContext.GameLogic);
        SetFreeSpins(GameContext.GameLogic.GameMode == global::GameLogic.GameState.gsFreespin);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        AudioManager.ChangePlaylist("Music");
        InitializeData();
        InitializeGameLogic();
        FinishState();
    }

    private void SetFreeSpins(bool freeSpin)
    {
        // Only switches free-spin mode on; false leaves both controllers unchanged.
        if (freeSpin)
        {
            slotsController.SetFreeSpinMode(true);
            betController.SetFreeSpinMode(true);
        }
    }

    /// <summary>
    /// Returns the component from an FSM game object variable, or null when the variable holds no
    /// object or the object lacks that component.
    /// </summary>
    private TComponent GetComponentFromFSM<TComponent>(FsmGameObject fsmGameObject) where TComponent: Component
    {
        TComponent component = null;
        if (fsmGameObject.Value != null)
        {
            component = fsmGameObject.Value.GetComponent<TComponent>();
        }
        return component;
    }
}
