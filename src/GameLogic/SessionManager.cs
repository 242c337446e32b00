/*
 * Keeps one session's profile in memory as string key/value pairs and stores it through the
 * injected IO service. startSession records the name and calls read, which fetches the stored
 * stream with io.GetProfile, passes it through LocalCrypt.decrypt and parses it into the table;
 * read_rij does the same but parses the stream returned by LocalCrypt.decrypt_rij. save writes
 * each entry as a key=value line into a memory stream, passes it to LocalCrypt.crypt and hands it
 * to io.SaveProfile under the current session name, so startSession or read_rij must have set that
 * name first.
 */
using System.Collections;
using System.IO;

namespace GameLogic
{
	public class SessionManager : ISessionManager
	{
		readonly Hashtable hashtable = new Hashtable();
		/// <summary>
		/// Starts true and stays true until read or read_rij finds a stored profile; both set it
		/// back to true when no profile exists.
		/// </summary>
		bool is_new_session;
		readonly IIOService io;
		string session_name;

		public SessionManager(IIOService io)
		{
			this.io = io;
			is_new_session = true;
		}

		#region ISessionManager implementation

		public bool is_newSession()
		{
			return is_new_session;
		}

		public bool startSession(string name)
		{
			session_name = name;
			read();
			return true;
		}

		public bool save()
		{
			try
			{
				var memory = new MemoryStream();
				using (var sw = new StreamWriter(memory))
				{
					foreach (DictionaryEntry de in hashtable)
						sw.WriteLine("{0}={1}", de.Key, de.Value);
					sw.Flush();
					LocalCrypt.crypt(memory);
					io.SaveProfile(memory, session_name);
				}
			}
			catch
			{
				// Any exception while writing, transforming or saving is reported only as a false
				// result.
				return false;
			}

			return true;
		}

		/// <summary>
		/// Splits each line at its first '=', so values may themselves contain '=': "a=b=c" gives
		/// key "a" and value "b=c". Lines without '=' are skipped, a repeated key keeps its last
		/// value, and entries are merged into the existing table rather than replacing it.
		/// </summary>
		void fill_values(Stream fs)
		{
			using (var sr = new StreamReader(fs))
			{
				while (sr.Peek() >= 0)
				{
					string str = sr.ReadLine();
					if (str != null)
					{
						int pos = str.IndexOf('=');
						if (pos >= 0)
							hashtable[str.Substring(0, pos)] = str.Substring(pos + 1);
					}
				}
			}
		}

		public bool read_rij(string session_name)
		{
			this.session_name = session_name;
			var fs = io.GetProfile(session_name);
			if (fs != null)
			{
				var memory = LocalCrypt.decrypt_rij(fs);
				fill_values(memory);
				is_new_session = false;
				return true;
			}

			is_new_session = true;
			return false;
		}

		public bool read()
		{
			var fs = io.GetProfile(session_name);
			if (fs != null)
			{
				LocalCrypt.decrypt(fs);
				fill_values(fs);
				is_new_session = false;
				return true;
			}

			is_new_session = true;
			return false;
		}

		public string getValue(string name)
		{
			return (string) hashtable[name];
		}

		public void setValue(string name, string value)
		{
			hashtable[name] = value;
		}

		public int getIntValue(string name)
		{
			int value;

			// A missing key or a non-numeric value reads as 0; for example null or "abc" both give
			// 0.
			if (!int.TryParse(getValue(name), out value))
				value = 0;

			return value;
		}

		public long getLongValue(string name)
		{
			long value;

			if (!long.TryParse(getValue(name), out value))
				value = 0;

			return value;
		}

		public void setValue(string name, int value)
		{
			setValue(name, value.ToString());
		}

		public void setValue(string name, long value)
		{
			setValue(name, value.ToString());
		}

		#endregion
	}
}
