/*
 * Closes SqlDictionary over SqlPurchasePrice as a serializable, parameterless type.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable()]
    public class SqlDictionaryPurchasePrice : SqlDictionary<SqlPurchasePrice>
    {
        public SqlDictionaryPurchasePrice() {}
    }
}
