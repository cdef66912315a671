using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of scheduler task rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionarySchedulerTask : SqlDictionary<SqlSchedulerTask>
    {
        public SqlDictionarySchedulerTask() {}
    }
}
