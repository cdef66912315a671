/*
 * Closes SqlDictionary over SqlAccount as a serializable, parameterless type.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable()]
    public class SqlDictionaryAccount : SqlDictionary<SqlAccount>
    {
        public SqlDictionaryAccount() {}
    }
}
