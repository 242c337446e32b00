using System;
using System.IO;
using System.Linq;
using System.Text;
using GameLogic;

namespace Program.Tests
{
    /// <summary>
    /// An IIOService over the shipped configs (src/Resources/config, copied beside the tests), with
    /// profiles kept in a MemoryIO and, when given, the lines DebugManager reads from "roller_win".
    /// </summary>
    public class ShippedIO : IIOService
    {
        readonly MemoryIO profiles = new MemoryIO();
        readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources", "config");
        byte[] rollerWin;

        /// <summary>Forces the next spins, one line each; the spins after them are random.</summary>
        public ShippedIO Spins(params string[] lines)
        {
            rollerWin = Encoding.ASCII.GetBytes(string.Concat(lines.Concat(Enumerable.Repeat("", 30)).Select(l => l + "\r\n")));
            return this;
        }

        static MemoryStream Read(string path) { return File.Exists(path) ? new MemoryStream(File.ReadAllBytes(path)) : null; }

        public MemoryStream GetDebugConfigByName(string name) { return name == "roller_win" && rollerWin != null ? new MemoryStream(rollerWin) : null; }

        public MemoryStream GetConfigByName(string name) { return GetDebugConfigByName(name) ?? Read(Path.Combine(folder, name + ".bytes")); }

        public MemoryStream GetConfigByName(string path, string name) { return Read(Path.Combine(folder, path, name + ".bytes")); }

        public void SaveProfile(MemoryStream fs, string sessionName) { profiles.SaveProfile(fs, sessionName); }

        public MemoryStream GetProfile(string sessionName) { return profiles.GetProfile(sessionName); }
    }
}
