using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of training result rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryTrainingResult : SqlDictionary<SqlTrainingResult>
    {
        public SqlDictionaryTrainingResult() {}
    }
}
