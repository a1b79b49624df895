using System;
using System.Security.Cryptography;
using System.Text;

namespace ElreVan.Utilities
{
    /// <summary>
    /// Symmetric encryption of short secrets (passwords, install time) that are kept in the
    /// registry, the database and XML: AES with a key derived from the given key text, the
    /// result Base64 text. Every part uses EncryptDecryptKey, so each reads what another wrote.
    /// </summary>
    public class EncryptDecrypt
    {
        public static string EncryptDecryptKey = "ElreVan.AccountLockoutAnalyzer";

        public string Encrypt(string plainText, string key)
        {
            using (Aes aes = CreateAes(key))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public string Decrypt(string cipherText, string key)
        {
            using (Aes aes = CreateAes(key))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            using (var derive = new Rfc2898DeriveBytes(key, Encoding.UTF8.GetBytes("ElreVanSalt"), 1000))
            {
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
            }
            return aes;
        }
    }
}
