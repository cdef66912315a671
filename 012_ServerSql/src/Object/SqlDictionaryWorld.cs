/*
 * Closes SqlDictionary over SqlWorld as a serializable, parameterless type.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable()]
    public class SqlDictionaryWorld: SqlDictionary<SqlWorld>
    {
        public SqlDictionaryWorld() {}
    }
}
