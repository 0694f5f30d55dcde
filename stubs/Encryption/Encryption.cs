/*
 * Stand-in for the scanning application's Encryption.dll, which can't be had here. DecryptFile
 * reads the file at source as given, decrypts it with AES-256-CBC and PKCS7 padding, and writes the
 * plain bytes to target. It throws when source is missing or doesn't decrypt. Stored files for it
 * are made with:
 *   openssl enc -aes-256-cbc -K 0c5cc5f756a200fd72be5e032c10068d79a5fb5b2b13fb595ea6fad5e0850a7b -iv 4b377fe728c94655e5ca5da6ab656928 -in PLAIN -out STORED
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Evmeria.Library
{
    public static class Encryption
    {
        private const string KeyHex = "0c5cc5f756a200fd72be5e032c10068d79a5fb5b2b13fb595ea6fad5e0850a7b";
        private const string IVHex = "4b377fe728c94655e5ca5da6ab656928";

        public static void DecryptFile(string source, string target)
        {
            byte[] stored = File.ReadAllBytes(source);
            using (Aes aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(FromHex(KeyHex), FromHex(IVHex)))
            {
                File.WriteAllBytes(target, decryptor.TransformFinalBlock(stored, 0, stored.Length));
            }
        }

        private static byte[] FromHex(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }
    }
}
