/*
 * Serializable typed collection of SqlStatPlayer rows, adding no members of its own.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlDictionaryStatPlayer : SqlDictionary<SqlStatPlayer>
    {
    }
}
