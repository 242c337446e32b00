/*
 * Game logic variants numbered 0 to 3; glMythicMaiden is zero and the default.
 */
namespace GameLogic
{
	public enum GameLogicList
	{
		glMythicMaiden,
		glAngler,
		glStarburst,
		glJackHammer
	}
}
