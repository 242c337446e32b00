/*
 * Obscures or restores the bytes of an in-memory stream, using the constant p as the key. crypt
 * and decrypt are a byte-wise additive pair: each rewrites the stream in place and rewinds it, so
 * bytes passed through crypt come back unchanged through decrypt. decrypt_rij instead runs a
 * Rijndael ECB decryptor and returns the plaintext in a new stream.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.IO;

namespace GameLogic {
    public class LocalCrypt {
        private
        const string p = "LOCAL_KEY_PLACEH";

        public
        static void crypt(MemoryStream stream)
        {
            char[] letters = p.ToCharArray();
            // The bytes are copied out first because the loop then overwrites the same stream from
            // position 0; output length equals input length, so no stale bytes remain.
            byte[] arr = stream.ToArray();
            int pos = 0;
            stream.Position = 0;
            byte prev = 0;
            for (int i = 0; i < arr.Length; i++) {
                // The key byte cycles through the characters of p, so byte i uses character i
                // modulo the key length.
                byte key = (byte)letters[pos % letters.Length];
                byte s = (byte)((arr[i] + key + prev) % 256);
                stream.WriteByte(s);
                pos++;
	        }
            stream.Position = 0;
        }

        public
        static void decrypt(MemoryStream stream)
        {
            char[] letters = p.ToCharArray();
            byte[] arr = stream.ToArray();
            int pos = 0;
            stream.Position = 0;
            int prev = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                byte key = (byte)letters[pos % letters.Length];
                // Adding 512 keeps the sum non-negative before the modulo; stored byte 3 with key
                // 70 gives (3+512-70)%256 = 189, and crypt maps 189 back to (189+70)%256 = 3.
                byte s = (byte)((arr[i] + 512 - key - prev) % 256);
                stream.WriteByte(s);
                pos++;
            }
            // Rewound so the caller reads the restored bytes from the start.
            stream.Position = 0;
        }

        public
        static MemoryStream decrypt_rij(MemoryStream stream)
        {
            stream.Position = 0;
            byte[] output = stream.ToArray();

            var rijndael = new RijndaelManaged();
            // ECB handles each block on its own, so the IV set below has no effect on the result.
            rijndael.Mode = CipherMode.ECB;
            rijndael.Key = System.Text.Encoding.UTF8.GetBytes(p);
            rijndael.IV = System.Text.Encoding.UTF8.GetBytes(p);
            using (var ms = new MemoryStream()) {
                using (var cs = new CryptoStream(ms, rijndael.CreateDecryptor(), CryptoStreamMode.Write)) {
                    cs.Write(output, 0, output.Length);
                    // Processes the last block and removes its padding; input that is not whole
                    // blocks or has bad padding makes this throw.
                    cs.FlushFinalBlock();
                    // A new stream is built from the bytes because ms is disposed when the using
                    // blocks end; the input stream keeps its bytes and is only rewound.
                    return new System.IO.MemoryStream(ms.ToArray());
                }
            }
        }

    }
}
