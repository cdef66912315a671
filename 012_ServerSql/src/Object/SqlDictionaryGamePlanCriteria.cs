using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of game plan criteria rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryGamePlanCriteria : SqlDictionary<SqlGamePlanCriteria>
    {
        public SqlDictionaryGamePlanCriteria() {}
    }
}
