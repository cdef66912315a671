/*
 * Closes SqlDictionary over SqlStatMatch as a serializable, parameterless type.
 */
namespace Server.Sql.Object
{
    [System.Serializable()]
    public class SqlDictionaryStatMatch : SqlDictionary<SqlStatMatch>
    {
        public SqlDictionaryStatMatch() {}
    }
}
