/*
 * Loads configs, debug configs and saved profiles as memory streams, and saves a profile stream
 * under a session name.
 */
using System.IO;

namespace GameLogic
{
	public interface IIOService
	{
		MemoryStream GetDebugConfigByName(string name);

		MemoryStream GetConfigByName(string name);

		MemoryStream GetConfigByName(string path, string name);

		void SaveProfile(MemoryStream fs, string sessionName);

		MemoryStream GetProfile(string sessionName);
	}
}
