/*
 * Encrypts and decrypts text with AES. The key and IV both come from one constant through PBKDF2
 * (Rfc2898DeriveBytes), using the constant's UTF-8 bytes as salt and 1000 iterations. Because that
 * derivation is deterministic, both methods rebuild the same key and IV on every call, so any
 * output of EncryptAESToBase64 decrypts with DecryptAESFromBase64. One shared instance is created
 * lazily and exposed through Instance.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace DataBaseLite.Account
{
    public class CryptographyTool
    {
        /// <summary>
        /// Password and salt for every derivation; changing it leaves strings encrypted earlier
        /// undecryptable.
        /// </summary>
        private const string _KEY = "<AES_PASSWORD>";

        private static CryptographyTool _instance;
        /// <summary>
        /// Created on the first read, then the same instance is returned each time.
        /// </summary>
        public static CryptographyTool Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CryptographyTool();
                }
                return _instance;
            }
        }

        /// <summary>The form DecryptAESFromBase64 reads: the text's UTF-8 bytes under the same key and IV, in Base64.</summary>
        public string EncryptAESToBase64(string dataToCrypt)
        {
            byte[] salt = new UTF8Encoding(false).GetBytes(_KEY);
            Rfc2898DeriveBytes ccKey = new Rfc2898DeriveBytes(_KEY, salt, 1000);
            AesManaged aes = new AesManaged();
            // The two GetBytes calls read consecutive 16-byte chunks of the PBKDF2 output: first
            // the 128-bit key, then the IV. Decrypt must take them in the same order.
            aes.Key = ccKey.GetBytes(16);
            aes.IV = ccKey.GetBytes(16);
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] messageBytes = new UTF8Encoding(false).GetBytes(dataToCrypt);
                    cs.Write(messageBytes, 0, messageBytes.Length);
                    // Writes the final padded block; without it the last block would be missing.
                    // Under the default PKCS7 padding, 5 input bytes become 16 ciphertext bytes
                    // (24 Base64 characters), and 16 input bytes become 32 (44 characters).
                    cs.FlushFinalBlock();
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        public string DecryptAESFromBase64(string dataToDeCrypt)
        {
            byte[] salt = new UTF8Encoding(false).GetBytes(_KEY);
            Rfc2898DeriveBytes ccKey = new Rfc2898DeriveBytes(_KEY, salt, 1000);
            AesManaged aes = new AesManaged();
            aes.Key = ccKey.GetBytes(16);
            aes.IV = ccKey.GetBytes(16);
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    // Input that is not valid Base64 throws FormatException here, before any
                    // decryption.
                    byte[] encryptedBytes = Convert.FromBase64String(dataToDeCrypt);
                    cs.Write(encryptedBytes, 0, encryptedBytes.Length);
                    // A wrong key or altered ciphertext usually fails the padding check here with
                    // CryptographicException.
                    cs.FlushFinalBlock();
                    // Closing also closes ms, but MemoryStream.ToArray still returns its contents
                    // afterwards.
                    cs.Close();
                    UTF8Encoding encoding = new UTF8Encoding(false);
                    byte[] messageBytes = ms.ToArray();
                    return encoding.GetString(messageBytes, 0, messageBytes.Length);
                }
            }
        }

    }
}
