/*
 * Loads a key=value configuration once, at construction, by decrypting the stream from the IO
 * service and storing every pair in a Hashtable that getValue reads; getValues returns null here.
 */
using System;
using System.Collections;
using System.IO;

namespace GameLogic
{

    public class Configmanager_ini : IConfigmanager
    {
        private Hashtable hashtable;

        public Configmanager_ini(IIOService iioService, String name)
        {
            hashtable = new Hashtable();
            read_ini(iioService.GetConfigByName(name));
        }

        public string[][] getValues(string name)
        {
            return null;
        }

        public string getValue(string name)
        {
            // A missing key gives null, because the Hashtable indexer returns null for absent
            // keys.
            return (string)hashtable[name];
        }

        public string getValue(string name, string defValue)
        {
            string ret = getValue(name);
            if (ret == null)
                ret = defValue;
            return ret;
        }

        private bool read_ini(MemoryStream m)
        {
            if (m != null)
            {
                LocalCrypt.decrypt(m);
                // Disposing the reader also disposes the stream.
                using (StreamReader file = new StreamReader(m))
                {
                    while (file.Peek() >= 0)
                    {
                        String line = file.ReadLine();
                        if (line != null)
                        {
                            // Splits at the first '=', so values may themselves contain '='. Keys
                            // and values are not trimmed, a later duplicate key overwrites an
                            // earlier one, and lines without '=' are skipped.
                            int i = line.IndexOf('=');
                            if (i >= 0)
                                hashtable[line.Substring(0, i)] = line.Substring(i + 1);
                        }
                    }
                }
                return true;
            }
            return false;
        }
    }
}
