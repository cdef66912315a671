using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of training rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryTraining : SqlDictionary<SqlTraining>
    {
        public SqlDictionaryTraining() {}
    }
}
