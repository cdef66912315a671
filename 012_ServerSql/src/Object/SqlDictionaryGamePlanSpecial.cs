using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of game plan special rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryGamePlanSpecial : SqlDictionary<SqlGamePlanSpecial>
    {
        public SqlDictionaryGamePlanSpecial() {}
    }
}
