/*
 * One bonus of a given kind with three long amounts: value, currentValue and lastValue; the
 * default kind is cbCoins.
 */
namespace GameLogic
{
	public struct GameBonusRecord
	{
		public GameClassBonus type;

		public long value;

		public long currentValue;

		public long lastValue;
	}
}
