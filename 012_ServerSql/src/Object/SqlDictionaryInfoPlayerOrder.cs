/*
 * Closes SqlDictionary over SqlInfoPlayerOrder as a serializable, parameterless type.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable()]
    public class SqlDictionaryInfoPlayerOrder : SqlDictionary<SqlInfoPlayerOrder>
    {
        public SqlDictionaryInfoPlayerOrder() {}
    }
}
