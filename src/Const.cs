/// <summary>
/// Holds shared string keys for pools, prefabs, particles, sounds, tweens and the music playlist,
/// plus two float values. Code looks these up by string, e.g. PoolManager.Pools[Const.ENVIRONMENT]
/// in AlphaModifier and Const.PARTICLES as the default pool in DespawnerParticleSystem, so each
/// string must match the asset or pool name exactly. A field's name and its string value do not
/// always match, so searches should use the value. They are static fields rather than const, so
/// they can be reassigned at run time and cannot appear in switch cases or attribute arguments.
/// </summary>
public class Const 
{
	public static string ALPHA_FADE_OUT = "AlphaFadeOut";
	public static string ALPHA_FADE_IN = "AlphaFadeIn";
	public static string FREEZE_BACK_FADE_OUT = "FreezeBackFadeOut";
	public static string FREEZE_BACK_FADE_IN = "FreezeBackFadeIn";

	public static float PARTICLE_SPLASH_FLAT = 3f;
	public static float PARTICLE_FLAT = 2f;

	//Pools
	public static string BLOT_RED = "BlotRed";
	public static string BLOT_YELLOW = "BlotYellow";
	public static string BLOT_BLUE = "BlotBlue";
	public static string BUBBLE_RED = "ExplRed";
	public static string BUBBLE_GREEN = "ExplGreen";
	public static string BUBBLE_BLUE = "ExplBlue";
	public static string UI = "UI";
	public static string ENVIRONMENT = "Environment";
	public static string BOMB = "Bomb";
	public static string BOMB_MESSAGE = "BombMessage";
	public static string WHITE_BACK = "WhiteBack";
	public static string FREEZE_BACK = "FreezeBack";
	public static string FREEZE = "Frenzy";
	public static string FREEZE_PIECE1 = "FrenzyPiece1";
	public static string FREEZE_PIECE2 = "FrenzyPiece2";
	public static string RAGE = "Rage";
	public static string RAGE_PIECE1 = "RagePiece1";
	public static string RAGE_PIECE2 = "RagePiece2";
	public static string DOUBLER = "Double";
	public static string DOUBLER_PIECE1 = "DoublePiece1";
	public static string DOUBLER_PIECE2 = "DoublePiece2";
	public static string FRUITS = "Fruits";
	public static string FRUIT_RED = "Red";
	public static string FRUIT_RED_PIECE1 = "RedPiece1";
	public static string FRUIT_RED_PIECE2 = "RedPiece2";
	public static string FRUIT_YELLOW = "Yellow";
	public static string FRUIT_GREEN_PIECE1 = "YellowPiece1";
	public static string FRUIT_GREEN_PIECE2 = "YellowPiece2";
	public static string FRUIT_BLUE = "Blue";
	public static string FRUIT_BLUE_PIECE1 = "BluePiece1";
	public static string FRUIT_BLUE_PIECE2 = "BluePiece2";
	public static string PARTICLES = "Particles";
	public static string PARTICLE_SPLASH_FLAT_YELLOW = "SplashFlatYellow";
	public static string PARTICLE_SPLASH_FLAT_RED = "SplashFlatRed";
	public static string PARTICLE_SPLASH_FLAT_BLUE = "SplashFlatBlue";
	public static string PARTICLE_SPLASH_RED = "SplashRed";
	public static string PARTICLE_SPLASH_GREEN = "SplashGreen";
	public static string PARTICLE_SPLASH_BLUE = "SplashBlue";

	public static string SOUND_FREEZE_IN = "Bonus-Freeze";
	public static string SOUND_FREEZE_OUT = "Bonus-Freeze-Out";
	public static string SOUND_RAGE_IN = "Bonus-Rage";
	public static string SOUND_RAGE_OUT = "Bonus-Rage-Out";
	public static string SOUND_DOUBLER_IN = "Bonus-X2";
	public static string SOUND_DOUBLER_OUT = "Bonus-X2-Out";
	public static string SOUND_BOMB_THROW = "Throw-bomb";
	public static string SOUND_BOMB_FUSE = "Bomb-Fuse";
	public static string SOUND_FRUIT_THROW = "Throw-fruit";
	public static string SOUND_LEMON_CUT = "Impact-Lemon";
	public static string SOUND_APPLE_CUT = "Impact-Apple";
	public static string SOUND_GAME_START = "Game-start";
	public static string SOUND_GAME_OVER = "Game-over";
	public static string SOUND_TIME_TICK1 = "Time-tick1";
	public static string SOUND_TIME_TICK2 = "Time-tick2";
	public static string SOUND_TIME_TICK3 = "Time-tick3";
	public static string SOUND_TIME_UP = "time-up";
	public static string SOUND_COMBO = "Combo";

	public static string EGYPT_BACKGROUND = "egypt-background";

	public static string SOUND_BUY_COINS_SCREEN = "buy_coins_screen";
	public static string SOUND_BUY_MORE_COINS = "buy_more_coins";

	public static string PLAYLIST_MUSIC = "Music";
}
