/*
 * Closes SqlDictionary over SqlPlayer as a serializable, parameterless type.
 */
using System;


namespace Server.Sql.Object
{
    [Serializable()]
    public class SqlDictionaryPlayer : SqlDictionary<SqlPlayer>
    {
        public SqlDictionaryPlayer() {}
    }
}
