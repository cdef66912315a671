using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of game plan offensive rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryGamePlanOffensive : SqlDictionary<SqlGamePlanOffensive>
    {
        public SqlDictionaryGamePlanOffensive() {}
    }
}
