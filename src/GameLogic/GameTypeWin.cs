/*
 * Kinds of win numbered 0 to 5, used by the pay records and the total win records.
 */
namespace GameLogic
{
	public enum GameTypeWin
	{
		wtBetline,
		wtFreespin,
		wtMulti,
		wtAdvertise,
		wtExperience,
		wtBonusGame
	}
}
