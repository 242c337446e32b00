/// <summary>
/// The game's shared state: the slot logic (coins, level, bet, the current mechanic) and the game
/// flow. The slot logic is made when first read, so the lobby and the services have it before any
/// slot scene; set to null, it is made again from the saved progress on the next read.
/// </summary>
public static class GameContext
{
    private static GameLogicWrapper gameLogic;

    public static Slots.GameFlow.GameFlow GameFlow { get; set; }

    public static GameLogicWrapper GameLogic
    {
        get
        {
            if (gameLogic == null)
            {
                gameLogic = new GameLogicWrapper(global::GameLogic.GameLogicList.glMythicMaiden);
            }
            return gameLogic;
        }
        set { gameLogic = value; }
    }
}
