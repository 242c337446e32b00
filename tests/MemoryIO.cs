/*
 * Keeps configs and profiles in a dictionary by name instead of on disk. Put runs the UTF-8 text
 * through LocalCrypt.crypt before storing it, while SaveProfile stores the stream's bytes as given
 * under "profile/" plus the session name.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using GameLogic;

namespace Program.Tests
{
    /// <summary>An IIOService over memory: configs are put in as plain text and stored LocalCrypt-encoded.</summary>
    public class MemoryIO : IIOService
    {
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public MemoryIO Put(string name, string text)
        {
            var m = new MemoryStream();
            m.Write(Encoding.UTF8.GetBytes(text));
            LocalCrypt.crypt(m);
            files[name] = m.ToArray();
            return this;
        }

        MemoryStream Get(string name)
        {
            // Each call wraps the stored bytes in a new stream at position 0. An unknown name
            // gives null.
            return files.TryGetValue(name, out var b) ? new MemoryStream(b) : null;
        }

        public MemoryStream GetDebugConfigByName(string name) { return null; }

        public MemoryStream GetConfigByName(string name) { return Get(name); }

        /// <summary>
        /// A config read with a path must have been Put as path + "/" + name.
        /// </summary>
        public MemoryStream GetConfigByName(string path, string name) { return Get(path + "/" + name); }

        public void SaveProfile(MemoryStream fs, string sessionName) { files["profile/" + sessionName] = fs.ToArray(); }

        public MemoryStream GetProfile(string sessionName) { return Get("profile/" + sessionName); }
    }
}
