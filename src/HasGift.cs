/*
 * Takes the yes branch when the game's coins report gift coins.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class HasGift : BaseConditionAction
{
	protected override bool Condition()
	{
		return GameContext.GameLogic.Coins.IsGiftCoins;
	}
}
