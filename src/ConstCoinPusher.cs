/// <summary>
/// Holds the coin pusher's shared keys: pool and prefab names, tags, the coin layer, sound groups,
/// animation clips and the music playlist. Like Const, the strings are static fields that must match
/// the pool, tag or asset name exactly; LAYER_COIN is the layer index of the coins.
/// </summary>
public class ConstCoinPusher 
{
	//Pools
	public static string ENVIRONMENT = "Environment";
	public static string UI = "UI";
	public static string COIN = "Coin";

	//Layers
	public static int LAYER_COIN = 8;

	//Tags
	public static string TAG_COIN_ZONE = "CoinZone";
	public static string TAG_EDGE = "Edge";
	public static string TAG_COLLECTOR_FORWARD = "CollectorForward";
	public static string TAG_COLLECTOR_OUTSIDE = "CollectorOutside";
	public static string TAG_PRICE = "Price";

	//Sounds
	public static string SOUND_COIN_DROP = "Coin-drop";
	public static string SOUND_COIN_DROP_BIG = "Coin-drop-big";
	public static string SOUND_COIN_DROP_OUTSIDE = "Coin-drop-outside";
	public static string SOUND_COIN_MOVE = "Coin-move";
	public static string SOUND_CARRY = "Carry";
	public static string SOUND_DIAMOND = "Diamond";
	public static string SOUND_DIAMOND_DROP_OUTSIDE = "Diamond-drop-outside";
	public static string SOUND_SCORE_COIN_OK = "Score-coin-ok";
	public static string SOUND_SCORE_COIN_CANCEL = "Score-coin-cancel";
	public static string SOUND_SCORE_DIAMOND_OK = "Score-diamond-ok";
	public static string SOUND_SCORE_DIAMOND_CANCEL = "Score-diamond-cancel";
	public static string SOUND_SCORE = "Score";
	public static string SOUND_GAME_START = "Game-start";
	public static string SOUND_NOT_ENOUGH_COIN = "Not-enough-coin";
	public static string SOUND_BUY_COINS_POPUP = "Buy-coins-popup";
	public static string SOUND_CLICK_BUTTON = "Click-button";
	public static string SOUND_PURCHASED = "Purchased";

	//Animations
	public static string ANIM_NECP_HIDE = "NotEnoughCoinsPopup-Hide";

	//Playlists
	public static string MUSIC_PLAYLISTCONTROLLER = "CoinPusher";
}
