/*
 * Key-value store for a named session. startSession opens the session, values are set and read as
 * strings, ints or longs, and save and read return whether they succeeded.
 */
namespace GameLogic
{
	public interface ISessionManager
	{
		bool startSession(string name);

		bool save();

		bool read();

		bool read_rij(string session_name);

		string getValue(string name);

		int getIntValue(string name);

		long getLongValue(string name);

		void setValue(string name, string value);

		void setValue(string name, int value);

		void setValue(string name, long value);

		bool is_newSession();
	}
}
