/*
 * Closes SqlDictionary over SqlStatAgrMatch as a serializable, parameterless type.
 */
namespace Server.Sql.Object
{
    [System.Serializable()]
    public class SqlDictionaryStatAgrMatch : SqlDictionary<SqlStatAgrMatch>
    {
        public SqlDictionaryStatAgrMatch() {}
    }
}
