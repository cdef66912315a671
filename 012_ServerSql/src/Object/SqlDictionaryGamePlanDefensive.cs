/*
 * Serializable typed collection of defensive game plan rows, adding no members.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlDictionaryGamePlanDefensive : SqlDictionary<SqlGamePlanDefensive>
    {
    }
}
