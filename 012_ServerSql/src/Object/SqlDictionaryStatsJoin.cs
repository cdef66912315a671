namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of the action stats SqlTableStatsJoin reads.
    /// </summary>
    [System.Serializable()]
    public class SqlDictionaryStatsJoin : SqlDictionary<SqlStatsJoin>
    {
        public SqlDictionaryStatsJoin() {}
    }
}
