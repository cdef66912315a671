using System;
using System.Data.SQLite;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Server.Sql
{
    /// <summary>
    /// SHA1(text) for SQLite, which lacks the MySQL function that SqlTableAccount's SQL calls:
    /// the lowercase hex SHA-1 of the text's UTF-8 bytes, and NULL for NULL.
    /// </summary>
    [SQLiteFunction(Name = "SHA1", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class SqlFunctionSha1 : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull)
            {
                return DBNull.Value;
            }
            using (SHA1 sha1 = SHA1.Create())
            {
                return string.Concat(sha1.ComputeHash(Encoding.UTF8.GetBytes(args[0].ToString())).Select(b => b.ToString("x2")));
            }
        }
    }
}
