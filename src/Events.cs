/*
 * Names the game events: bonus mode enter and exit, bomb exploded, and game start, continue and
 * over.
 */
using UnityEngine;

public class Events 
{
	public static string MODE_BONUS_ENTER = "ModeBonusEnter";
	public static string MODE_BONUS_EXIT = "ModeBonusExit";
	public static string BOMB_EXPLODED = "BombExploded";
	public static string GAME_START = "GameStart";
	public static string GAME_CONTINUE = "GameContinue";
	public static string GAME_OVER = "GameOver";
}
