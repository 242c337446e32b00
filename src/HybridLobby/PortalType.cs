/*
 * Lobby portal kinds numbered 0 to 4, with LocalGame as the default.
 */
namespace HybridLobby
{
	public enum PortalType
	{
		LocalGame,
		Downloaded,
		Secret,
		SecretUnlocked,
		AvailableForDownload
	}
}
