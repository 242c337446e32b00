using System;

namespace GameLogic
{
	/// <summary>
	/// Mythic Maiden: the classic game; nothing stays frozen between spins.
	/// </summary>
	public class GameLogicMythicMaiden : GameLogicClassic
	{
		public GameLogicMythicMaiden (Random random) : base (random)
		{
		}
	}// end GameLogicMythicMaiden class
}// end namespace
