using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of budget rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryBudget : SqlDictionary<SqlBudget>
    {
        public SqlDictionaryBudget() {}
    }
}
