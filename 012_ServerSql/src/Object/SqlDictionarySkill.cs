/*
 * Serializable typed collection of SqlSkill rows, adding no members of its own.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlDictionarySkill : SqlDictionary<SqlSkill>
    {
    }
}
