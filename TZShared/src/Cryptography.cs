using System;
using System.Security.Cryptography;
using System.Text;

namespace TZShared
{
    /// <summary>
    /// AES-CBC with a shared key; a random IV leads the cipher text, all in hex so it fits a query
    /// string.
    /// </summary>
    public class Cryptography
    {
        public static Cryptography Instance { get; } = new Cryptography();

        private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("TZ-Android-Version-Check"));

        public string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                var iv = RandomNumberGenerator.GetBytes(16);
                var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv);
                return Convert.ToHexString(iv) + Convert.ToHexString(cipher);
            }
        }

        public string Encrypt(int value)
        {
            return Encrypt(value.ToString());
        }
    }
}
