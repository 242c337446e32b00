using System;
using System.IO;
using System.Text;

namespace GameLogic
{

    public class Configmanager : IConfigmanager
    {

        public string configName;
        private readonly IIOService iioService;

        public Configmanager(IIOService iioService, String name)
        {
            this.iioService = iioService;
            configName = name;
        }

        public string[][] getValues(string name)
        {
            MemoryStream m = iioService.GetConfigByName(configName, name);
            if (m != null)
            {
                LocalCrypt.decrypt(m);
                var buffer = m.ToArray();
                String cfg = System.Text.UTF8Encoding.UTF8.GetString(buffer, 0, buffer.Length);
                // Trimming each line also drops the carriage return of CRLF files; a missing entry
                // yields null rather than an empty table.
                String[] ss = cfg.Trim().Split('\n');
                string[][] values = new string[ss.Length][];

                for (int i = 0; i < ss.Length; i++)
                    values[i] = ss[i].Trim().Split(',');
                return values;
            }
            return null;
        }

        /// <summary>
        /// Single-key lookups are not served here: getValue returns null, or the given default.
        /// </summary>
        public string getValue(string name)
        {
            return null;
        }

        public string getValue(string name, string defValue)
        {
            return defValue;
        }

    }

}
