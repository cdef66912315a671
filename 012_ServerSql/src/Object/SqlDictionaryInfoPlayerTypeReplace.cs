/*
 * Serializable typed collection of SqlInfoPlayerTypeReplace rows, adding no members of its own.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlDictionaryInfoPlayerTypeReplace : SqlDictionary<SqlInfoPlayerTypeReplace>
    {
    }
}
