/*
 * Serializable typed collection of names read from a name list.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlDictionaryName : SqlDictionary<SqlName>
    {
    }
}
