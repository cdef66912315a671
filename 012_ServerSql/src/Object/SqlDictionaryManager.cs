/*
 * Closes SqlDictionary over SqlManager as a serializable, parameterless type.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable()]
    public class SqlDictionaryManager: SqlDictionary<SqlManager>
    {
        public SqlDictionaryManager() {}
    }
}
