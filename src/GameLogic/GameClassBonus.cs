/*
 * Bonus kinds held in GameBonusRecord.type, numbered 0 to 2 with cbCoins as the default.
 */
namespace GameLogic
{
	public enum GameClassBonus
	{
		cbCoins,
		cbBigBetlevel,
		cbExp
	}
}
