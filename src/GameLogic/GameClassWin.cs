/*
 * Win classes numbered 0 to 13; cwNone is zero, so unset class fields read as cwNone.
 */
namespace GameLogic
{
	public enum GameClassWin
	{
		cwNone,
		cwSmall,
		cwMedium,
		cwBig,
		cwExtraBig,
		cwUltraBig,
		cw5OfKind,
		cwFreeSpin,
		cwNoWin,
		cwNoFreespin,
		cwExpDiamond,
		cwExpSpin,
		cwAdvertise,
		cwBonus
	}
}
