using System.Text;

namespace Server.Sql
{
    /// <summary>
    /// Helpers for writing values into SQL text.
    /// </summary>
    public static class SqlTool
    {
        /// <summary>
        /// The bytes as hexadecimal digits, two a byte, for an x'...' blob literal; null gives an
        /// empty string.
        /// </summary>
        public static string ByteArrayToString(byte[] data)
        {
            if (data == null)
                return string.Empty;
            StringBuilder hex = new StringBuilder(data.Length * 2);
            foreach (byte b in data)
                hex.Append(b.ToString("x2"));
            return hex.ToString();
        }
    }
}
