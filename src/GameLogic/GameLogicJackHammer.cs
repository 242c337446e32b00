using System;

namespace GameLogic
{
	/// <summary>
	/// Jack Hammer: the classic base game.
	/// </summary>
	public class GameLogicJackHammer : GameLogicClassic
	{
		public GameLogicJackHammer (Random random) : base (random)
		{
		}
	}// end GameLogicJackHammer class
}// end namespace
