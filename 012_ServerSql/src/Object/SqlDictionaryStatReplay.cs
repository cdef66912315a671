/*
 * Closes SqlDictionary over SqlStatReplay as a serializable, parameterless type.
 */
namespace Server.Sql.Object
{
    [System.Serializable()]
    public class SqlDictionaryStatReplay : SqlDictionary<SqlStatReplay>
    {
        public SqlDictionaryStatReplay() : base() { }
    }
}
