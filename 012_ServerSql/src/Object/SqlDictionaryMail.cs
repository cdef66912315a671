using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of mail rows, read with their recipient.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryMail : SqlDictionary<SqlMail>
    {
        public SqlDictionaryMail() {}
    }
}
