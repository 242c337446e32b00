/*
 * The two faces of the coin, Heads zero and Tails one, so default(Coin) is Heads.
 */
namespace DoubleGame
{
	public enum Coin
	{
		Heads,
		Tails
	}
}
