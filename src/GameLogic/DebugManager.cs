/*
 * Replays recorded values one line per call. For each action name it remembers how far into that
 * config it has read, then reopens the stream on every call, seeks there and reads the next line.
 * restore_roller_win and a_restore parse those lines into integer arrays.
 */
using System;
using System.Collections;
using System.IO;

namespace GameLogic
{
    public class DebugManager
    {
        private IIOService ioservece;

        private Hashtable offset;

        public DebugManager(IIOService ioservece)
        {
            this.ioservece = ioservece;
            offset = new Hashtable();
        }

        /// <summary>
        /// Returns string.Empty when no config exists and null once the lines run out; the offset
        /// then stops advancing, so later calls keep returning null.
        /// </summary>
        public string restore(string action)
        {
            string res = string.Empty;
            using (Stream s = ioservece.GetConfigByName(action))
            {
                if (s != null)
                {
                    int pos = 0;
                    if (offset[action] != null)
                    {
                        int.TryParse(offset[action].ToString(), out pos);
                        s.Position = pos;
                    }
                    using (StreamReader sr = new StreamReader(s))
                    {
                        res = sr.ReadLine();
                        if (res != null)
                        {
                            // The next offset assumes each character is one byte and each line
                            // ends with a two-character terminator.
                            pos += res.Length + 2;
                            offset[action] = pos;
                        }
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// Line format is values|symbols; the symbols part is optional, and a_sym stays null when
        /// it is absent or empty.
        /// </summary>
        public int[] restore_roller_win(out int[] a_sym)
        {
            a_sym = null;
            String line = restore("roller_win");
            if (line != null && line != string.Empty)
            {
                String[] tmp = line.Split('|');
                int[] r = Util.a_intval3(tmp[0]);
                if (tmp.Length > 1 && tmp[1] != string.Empty)
                    a_sym = Util.a_intval3(tmp[1]);
                return r;
            }
            return null;
        }

        public int[] a_restore(string action)
        {
            return Util.a_intval3(restore(action));
        }
    }
}
