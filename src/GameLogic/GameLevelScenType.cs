/*
 * Five types numbered 0 to 4; smLevel is zero and the default value.
 */
namespace GameLogic
{
	public enum GameLevelScenType
	{
		smLevel,
		smNoInterest,
		sm4day,
		sm24h,
		smPay
	}
}
