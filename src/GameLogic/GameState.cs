/*
 * Two logic states, gsBasic zero and gsFreespin one, used as the current and next state in
 * IGameLogic.setState.
 */
namespace GameLogic
{
	public enum GameState
	{
		gsBasic,
		gsFreespin
	}
}
