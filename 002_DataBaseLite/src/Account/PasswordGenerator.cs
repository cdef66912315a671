using System;
using System.Security.Cryptography;
using System.Text;

namespace DataBaseLite.Account
{
    /// <summary>
    /// Makes random passwords of letters and digits, with a length drawn between the given bounds.
    /// </summary>
    public static class PasswordGenerator
    {
        private const string Characters = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        /// <summary>
        /// Returns a password whose length lies between minLength and maxLength, both included.
        /// </summary>
        public static string Generate(int minLength, int maxLength)
        {
            using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
            {
                byte[] bytes = new byte[maxLength + 1];
                random.GetBytes(bytes);
                int length = minLength + bytes[maxLength] % (maxLength - minLength + 1);
                StringBuilder password = new StringBuilder(length);
                for (int i = 0; i < length; i++)
                {
                    password.Append(Characters[bytes[i] % Characters.Length]);
                }
                return password.ToString();
            }
        }
    }
}
