/*
 * Closes SqlDictionary over SqlPurchase as a serializable, parameterless type.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable()]
    public class SqlDictionaryPurchase : SqlDictionary<SqlPurchase>
    {
        public SqlDictionaryPurchase() {}
    }
}
