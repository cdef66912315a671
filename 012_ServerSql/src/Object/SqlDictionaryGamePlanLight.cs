/*
 * Serializable typed collection of SqlGamePlanLight rows, adding no members of its own.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlDictionaryGamePlanLight : SqlDictionary<SqlGamePlanLight>
    {
    }
}
