using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of transfert rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryTransfert : SqlDictionary<SqlTransfert>
    {
        public SqlDictionaryTransfert() {}
    }
}
