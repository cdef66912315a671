using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of training game result rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryTrainingGameResult : SqlDictionary<SqlTrainingGameResult>
    {
        public SqlDictionaryTrainingGameResult() {}
    }
}
