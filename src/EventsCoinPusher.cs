/*
 * Names the coin pusher's events: the game stops (over) and goes on (continue). They differ from
 * Events' names, so the two minigames never hear each other.
 */
public class EventsCoinPusher 
{
	public static string GAME_CONTINUE = "CoinPusherGameContinue";
	public static string GAME_OVER = "CoinPusherGameOver";
}
